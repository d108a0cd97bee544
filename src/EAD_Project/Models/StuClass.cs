/*
 * Join entity that enrolls one student in one class, using the StuID and ClassID strings.
 */
namespace EAD_Project.Models
{
    using System.Web;

    public partial class StuClass
    {

        public int Id { get; set; }
        public string StuID { get; set; }

        public string ClassID { get; set; }

        public virtual Class Class { get; set; }
        public virtual Student Student { get; set; }

 
    }
}
