/*
 * Entity Framework context reached through the connection string named CMSDataBaseEntities4,
 * exposing sets of teachers, students, messages, users and results. No class has a navigation
 * property, so rows relate only through matching values, such as teacher.userId against
 * User.userId, which EF treats as an ordinary column.
 */
namespace EAD_project.Models
{
    using System;
    using System.Data.Entity;

    public class CMSDataBaseEntities4 : DbContext
    {
        /// <summary>
        /// The name= form makes EF look up this connection string in the config file, and it throws
        /// if there is none instead of building a database by convention.
        /// </summary>
        public CMSDataBaseEntities4()
            : base("name=CMSDataBaseEntities4")
        {
        }

        /// <summary>
        /// Only teacher and student need keys set by hand: teacher_id and student_id don't fit EF's
        /// Id or &lt;type&gt;Id naming rule. User (userId), Message (Id) and Result (Id) do fit, so
        /// EF finds their keys alone.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            modelBuilder.Entity<teacher>().HasKey(x => x.teacher_id);
            modelBuilder.Entity<student>().HasKey(x => x.student_id);
        }

        public DbSet<teacher> teachers { get; set; }
        public DbSet<student> students { get; set; }
        public DbSet<Message> Messages { get; set; }
        public DbSet<User> Users { get; set; }
        public DbSet<Result> Results { get; set; }
    }

    public class User
    {
        public string userId { get; set; }
        public string password { get; set; }
        public string name { get; set; }
        public string address { get; set; }
        public string phone { get; set; }
        public string branch { get; set; }
    }

    public class teacher
    {
        public int teacher_id { get; set; }
        public string teacher_name { get; set; }
        public DateTime dateOfBirth { get; set; }
        public string gender { get; set; }
        public string education { get; set; }
        public DateTime teacher_joining_date { get; set; }
        public int teacher_salary { get; set; }
        public int teacher_contact { get; set; }
        public string teacher_address { get; set; }
        public string teacher_email { get; set; }
        public string userId { get; set; }
    }

    public class student
    {
        public string student_id { get; set; }
        public string student_name { get; set; }
        public string father_name { get; set; }
        public DateTime dateOfBirth { get; set; }
        public int phone { get; set; }
        public string gender { get; set; }
        public string address { get; set; }
        public int fee { get; set; }
        public string section { get; set; }
        public string batch { get; set; }
        public string admin_id { get; set; }
    }

    public class Message
    {
        public int Id { get; set; }
        public string sender { get; set; }
        public string receiver { get; set; }
        /// <summary>
        /// The date is a plain string, so sorting or comparing by it is textual.
        /// </summary>
        public string date { get; set; }
        public string messageContent { get; set; }
    }

    public class Result
    {
        public int Id { get; set; }
    }
}
