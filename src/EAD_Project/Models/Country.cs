/*
 * Pairs a country name and a city under an integer Id, as plain properties.
 */
using System.Web;

namespace EAD_Project.Models
{
    public class Country
    {
        public int Id { get; set; }
        public string Country1 { get; set; }
        public string City { get; set; }
    }
}
