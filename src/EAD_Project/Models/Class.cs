/*
 * Entity for a class owned by one teacher, holding its announcements, enrollments and lectures.
 * The constructor starts each collection as an empty HashSet, so a new class can take related
 * items without null checks.
 */
namespace EAD_Project.Models
{
    using System.Collections.Generic;
    
    public partial class Class
    {
        public Class()
        {
            this.Announcments = new HashSet<Announcment>();
            this.StuClasses = new HashSet<StuClass>();
            this.Lectures = new HashSet<Lecture>();
        }
    
        public string ClassId { get; set; }
        public string Name { get; set; }
        public string TeacherId { get; set; }
    
        public virtual ICollection<Announcment> Announcments { get; set; }
        public virtual Teacher Teacher { get; set; }
        public virtual ICollection<StuClass> StuClasses { get; set; }
        public virtual ICollection<Lecture> Lectures { get; set; }
    }
}
