/*
 * Validation rules for user fields: email, password and name are required, and email is flagged as
 * an address. Posts are exposed as a virtual collection.
 */
namespace EAD_Project.Models
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    public class UserMetaData
    {
        [Required]
        [DataType(DataType.EmailAddress)]
        public string email { get; set; }
        [Required]
        public string password { get; set; }
        [Required]
        public string name { get; set; }
        public virtual ICollection<ADD_POST> ADD_POST { get; set; }
    }
}
