/*
 * Implements customer data access against its own context. Adding a cart row saves it at once, and
 * searchAjax returns the products whose type equals the given text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.ComponentModel.DataAnnotations;
namespace EAD_project.Models
{
    //CUSTOMER INTERFACE
    public interface Icustomer
    {
        void addCart(cart obj);
        List<product> searchAjax(string name);
       
    }
    //CUSTOMER IMPLEMENTER CLASS
    public class customerImplementer : Icustomer
    {
        Database2Entities4 db = new Database2Entities4();
        //ADD CART
        public void addCart(cart obj)
        {
            db.carts.Add(obj);
            db.SaveChanges();
        }
        public List<product> searchAjax(string name)
        {
            // Matching is exact equality on type, not a substring search, and no match yields an
            // empty list.
            List<product> p = db.products.Where(x=> x.type.Equals(name)).ToList();
         
            return p;
        }
       





    }




}
