/*
 * Adds and removes feedback rows through a database context owned by the instance, saving after
 * each change.
 */
namespace EAD_Project.Models
{
    using System.Collections.Generic;

    public class MyFeedBack : IinterfaceFeeBack
    {
        Database1Entities3 db = new Database1Entities3();

        public void saveFeedBack(FEEDBACK f)
        {
            db.FEEDBACKs.Add(f);
            db.SaveChanges();
        }

        public void removeFeedBack(int id)
        {
            db.FEEDBACKs.Remove(db.FEEDBACKs.Find(id));
            db.SaveChanges();
        }
    }
}
