/*
 * Saves each product row at once through a database context held by the instance.
 */
namespace EAD_Project.Models
{
    public class MyProduct : IinterfaceProducts
    {
        Database1Entities3 db = new Database1Entities3();
        public void addProduct(product p)
        {
            db.products.Add(p);
            db.SaveChanges();
        }
    }
}
