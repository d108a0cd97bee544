/*
 * Entity for one announcement text, linked to its class by ClassID.
 */
namespace EAD_Project.Models
{
    public partial class Announcment
    {
        public int Id { get; set; }
        public string Announment { get; set; }
        public string ClassID { get; set; }
    
        public virtual Class Class { get; set; }
    }
}
