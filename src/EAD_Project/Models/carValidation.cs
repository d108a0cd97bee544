/*
 * Validation model that marks every car field as required; price, year and power are strings, like
 * the car fields SaveUpdate fills from form text.
 */
using System.Web;
using System.ComponentModel.DataAnnotations;
namespace Ead_Project.Models
{
    public class carValidation
    {
        [Required]
        public int Id { get; set; }
        [Required]
        public string make { get; set; }
        [Required]
        public string model { get; set; }
        [Required]
        public string price { get; set; }
        [Required]
        public string year { get; set; }
        [Required]
        public string power { get; set; }
    }
}
