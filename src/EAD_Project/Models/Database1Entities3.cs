/*
 * Entity Framework context bound to the connection string named "Database1Entities3", exposing the
 * Movie1 and User1 tables; repositories create a new instance for each operation.
 */
namespace Ead_Project.Models
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;

    public partial class Database1Entities3 : DbContext
    {
        public Database1Entities3()
            : base("name=Database1Entities3")
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
        }

        public virtual DbSet<Movie1> Movie1 { get; set; }
        public virtual DbSet<User1> User1 { get; set; }
    }
}
