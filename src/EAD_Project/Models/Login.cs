/*
 * Describes one account row with an id, name, password, email and role string; name, password and
 * email are required, and login treats a Type of "Admin" as the administrator.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.Spatial;
using System.Web;

namespace EAD_Project.Models
{
    public class Login
    {
        public int Id { get; set; }
        [Required(ErrorMessage ="This must be a Name")]
        public string Name { get; set; }
        [Required(ErrorMessage ="This must be a Password")]
        public string Password { get; set; }
        [Required(ErrorMessage ="This must be an E-mail")]
        [DataType(DataType.EmailAddress)]
        public string Email { get; set; }
        public string Type { get; set; }
    }
}
