/*
 * View model pairing a teacher with the classes they own.
 */
using System.Collections.Generic;
using System.Web;


namespace EAD_Project.Models
{
    public class TeacherHome
    {
        public Teacher teacher { get; set; }
        public List<Class> classes { get; set; }
    }
}
