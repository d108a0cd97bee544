/*
 * Implements product maintenance for managers on its own context. addProduct inserts a product,
 * update and delete first load the product by name, change the tracked entity and then save, and
 * getObject returns the product or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data.SqlClient;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.ComponentModel.DataAnnotations;
namespace EAD_project.Models
{
    //MANAGER INTERFACE

    public interface IManager
    {
        void addProduct(product obj);
        void update(string name, string brand, int price, int quantity, string image);
        product getObject(string name);
         void delete(string name);
    }
    //MANAGER IMPLEMENTER CLASS
    public class ManagerImplementer : IManager
    {


        Database2Entities4 db = new Database2Entities4();
       

        //ADD PRODUCT
        public void addProduct(product obj)
        {
            db.products.Add(obj);
            db.SaveChanges();



        }
      
        //UPDATE PRODUCT
        public void update(string name, string brand, int price, int quantity, string image)
        {


            // The loaded entity is tracked by db, so setting its properties and calling
            // SaveChanges writes the changes back without an explicit update call.
            product p = db.products.FirstOrDefault(c => c.name.Equals(name));

            p.brand = brand;
            p.price = price;
            p.quantity = quantity;
            p.image = image;
            db.SaveChanges();

        }


        public product getObject(string name)
        {
            // FirstOrDefault returns null when no product has this name, and the controller's
            // views then receive null as their model.
            product p = db.products.FirstOrDefault(x => x.name.Equals(name));
            return p;


        }

        public void delete(string name)
        {
            product p = db.products.FirstOrDefault(x => x.name.Equals(name));
            db.products.Remove(p);
            db.SaveChanges();


        }
    }



}
