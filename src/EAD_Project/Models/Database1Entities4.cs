/*
 * Entity Framework context over the connection string named Database1Entities4, with sets of
 * questions, users and interests. All keys are set by hand, and Interest is tied one-to-one to
 * User.
 */
namespace Ead_project.Models
{
    using System.Data.Entity;

    public class Database1Entities4 : DbContext
    {
        public Database1Entities4()
            : base("name=Database1Entities4")
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            modelBuilder.Entity<Question>().HasKey(x => x.QuesId);
            modelBuilder.Entity<User>().HasKey(x => x.Username);
            // Interest's key Username is also its required link to User, while a User may have no
            // Interest. Each Interest row therefore shares the name of exactly one existing User.
            modelBuilder.Entity<Interest>().HasKey(x => x.Username).HasRequired(x => x.User).WithOptional();
        }

        public DbSet<Question> Questions { get; set; }
        public DbSet<User> Users { get; set; }
        public DbSet<Interest> Interests { get; set; }
    }

    public class Question
    {
        public int QuesId { get; set; }
        public string Question1 { get; set; }
        public string Catagory { get; set; }
        public string Username { get; set; }
    }

    public class User
    {
        public string Username { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
    }
}
