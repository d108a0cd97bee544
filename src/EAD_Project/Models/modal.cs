/*
 * Login form model requiring a user name, with its own error text, and a password.
 */
using System.Web;
using System.ComponentModel.DataAnnotations;

namespace Ead_Project.Models
{
    public class modal
    {
        [Required(ErrorMessage="Enter User Name")]
        public string Name { get; set; }

        [Required]
        public string password { get; set; }
        
    }
}
