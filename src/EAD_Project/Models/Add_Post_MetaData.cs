/*
 * Declares validation rules for post input. Title, description, name, email, phone and price are
 * required, and email and phone carry data-type hints. Province, city, date and both image fields
 * have no rules.
 */
namespace EAD_Project.Models
{
    using System.ComponentModel.DataAnnotations;

    public class Add_Post_MetaData
    {
        [Required]
        public string title { get; set; }
        [Required]
        public string description { get; set; }
        [Required]
        public string name { get; set; }
        [Required]
        [DataType(DataType.EmailAddress)]
        public string email { get; set; }
        [Required]
        [DataType(DataType.PhoneNumber)]
        public string phone { get; set; }
        public string province { get; set; }
        public string city { get; set; }
        public string date { get; set; }
        [Required]
        public string price { get; set; }
        public string image1 { get; set; }
        public string image2 { get; set; }
    }
}
