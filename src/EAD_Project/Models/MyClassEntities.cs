/*
 * Entity Framework context over the connection string named MyClassEntities, with sets of
 * students, teachers, classes, lectures, Announcment and StuClass rows. Student and Teacher each
 * hold a string id, name, email and password.
 */
namespace EAD_Project.Models
{
    using System.Data.Entity;

    public class MyClassEntities : DbContext
    {
        public MyClassEntities()
            : base("name=MyClassEntities")
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // StuID fits neither Id nor StudentId, so its key is set here. Teacher's TeacherID
            // matches TeacherId case-insensitively and needs no setup.
            modelBuilder.Entity<Student>().HasKey(x => x.StuID);
        }

        public DbSet<Student> Students { get; set; }
        public DbSet<Teacher> Teachers { get; set; }
        public DbSet<Class> Classes { get; set; }
        public DbSet<Lecture> Lectures { get; set; }
        public DbSet<Announcment> Announcments { get; set; }
        public DbSet<StuClass> StuClasses { get; set; }
    }

    public class Student
    {
        public string StuID { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
    }

    public class Teacher
    {
        public string TeacherID { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
    }

    public class Lecture
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Path { get; set; }
        public string ClassID { get; set; }

        /// <summary>
        /// Because the property is virtual, EF can load the Class through a proxy on first access
        /// when lazy loading is on.
        /// </summary>
        public virtual Class Class { get; set; }
    }
}
