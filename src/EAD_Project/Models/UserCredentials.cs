/*
 * Plain holder for a user name and password pair.
 */
using System.Web;

namespace EAD_Project.Models
{
    public class UserCredentials
    {
        public string UserName { get; set; }
        public string Password { get; set; }

    }
}
