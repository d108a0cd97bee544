/*
 * Validation rules for ad fields: title, name, phone, city and price are required, and email is
 * optional but must look like an address when given.
 */
using System.Web;
using System.ComponentModel.DataAnnotations;

using System.Web.Mvc;

namespace EAD_Project.Models
{
    public class adMetadata
    {
        public int adId { get; set; }
        [Required]
        public string title { get; set; }
        public string category { get; set; }
        public string description { get; set; }
        [Required]
        public string name { get; set; }
        [EmailAddress(ErrorMessage = "Invalid Email")]
        [DataType(DataType.EmailAddress)]
        public string email { get; set; }
        [Required]
        public string phoneNo { get; set; }
        public string state { get; set; }
        [Required]
        public string city { get; set; }
        public string status { get; set; }

        /// <summary>
        /// Price is held as a string, so only its presence is checked, not whether it is numeric.
        /// </summary>
        [Required]
        public string price { get; set; }
    }
}
