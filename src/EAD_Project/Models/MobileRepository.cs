/*
 * Saves Mobile records and lists those whose Status equals "new" exactly, each call opening and
 * disposing its own Database1Entities2 context.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace EAD_Project.Models
{
    public class MobileRepository:IMobile
    {
        public void save(Mobile m)
        {
            using (var db = new Database1Entities2())
            {
                db.Mobiles.Add(m);
                db.SaveChanges();

            }

        }
        public List<Mobile> newProduct()
        {
            using(var db=new Database1Entities2())
            {
                // ToList runs the query before the context is disposed, so callers get detached
                // objects.
                return db.Mobiles.Where(x=>x.Status=="new").ToList();
            }
        }
    }
}
