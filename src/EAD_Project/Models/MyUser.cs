/*
 * Contact-form model whose four public fields are each marked Required through DataAnnotations.
 */
using System.Data.Entity;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace Ead_Project.Models
{
    public class MyUser
    {
        [Required]
        public string Name;
        [Required]
        public string Email;
        [Required]
        public string Password;
        [Required]
        public string TextArea;
        
    }
}
