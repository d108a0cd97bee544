/*
 * Handles user registration and login checks against the users table, keyed by loginName. addUser
 * inserts only when no user has that login name, validate maps matching credentials to a role
 * string, and checkUser reports whether a login name is already taken.
 */
using System;
using System.Linq;
using System.Web;
using System.Data.Entity;
namespace EAD_project.Models

{
    //HOME INTERFACE
    public interface IHome
    {
        bool addUser(user obj);

        String validate(user obj);
        String checkUser(string name);

    }
    //HOME IMPLEMETNOR CLASS
    public class HomeImplementer : IHome
    {
     Database2Entities4 db = new Database2Entities4();

        //ADD USER
        public bool addUser(user obj)
        {
            bool flag = false;
            // Returns false without saving when the login name already exists.
            user tmp = db.users.FirstOrDefault(x => x.loginName == obj.loginName);
            if (tmp == null)
            {
                db.users.Add(obj);
                db.SaveChanges();
                flag = true;

            }
            
            return flag;
        }
        public String validate(user obj)
        {
            String  flag = "no";
            user tmp = db.users.FirstOrDefault(x => x.loginName == obj.loginName && x.password==obj.password);
            if (tmp != null)
            {   
                // A login needs name, password and requested type all to match, and only "manager"
                // or "customer" are recognized. For example, a stored customer logging in as
                // manager gets "no".
                if(tmp.type== obj.type && tmp.type=="manager")
                {
                    flag = "manager";
                }
                else if(tmp.type == obj.type && tmp.type == "customer")
                {
                    flag = "customer";
                }
                

            }

            return flag;

        }
        public String checkUser(string name)
        {  

            user tmp = db.users.FirstOrDefault(x => x.loginName.Equals(name));
            if (tmp != null)
            {
              return "Not Available";
            }
            else
            {
                return "Available";
            }


        }






    }


}
