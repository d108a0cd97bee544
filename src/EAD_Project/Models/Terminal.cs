/*
 * Names a terminal with its city and address as three plain string properties.
 */
using System.Web;

namespace EAD_Project.Models
{
    public class Terminal
    {
        public string T_Name { get; set; }
        public string T_City { get; set; }
        public string T_Address { get; set; }
    }
}
