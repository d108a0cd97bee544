/*
 * Validation rules for feedback input: name, email, subject and message are all required, and
 * email is marked as an email address.
 */
namespace EAD_Project.Models
{
    using System.ComponentModel.DataAnnotations;

    public class FEEDBAcKMetadata
    {
        [Required]
        public string name { get; set; }
        [Required]
        [DataType(DataType.EmailAddress)]
        public string email { get; set; }
        [Required]
        public string subject { get; set; }
        [Required]
        public string message { get; set; }
    }
}
