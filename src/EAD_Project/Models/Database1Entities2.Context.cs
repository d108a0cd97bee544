/*
 * Entity Framework context for the project's database, exposing the Login and Mobile tables
 * through Logins and Mobiles.
 */
namespace EAD_Project.Models
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
    public class Database1Entities2 : DbContext
    {
        /// <summary>
        /// The "name=" form requires a connection string called Database1Entities2 in
        /// configuration; Entity Framework throws if none is found.
        /// </summary>
        public Database1Entities2()
            : base("name=Database1Entities2")
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
        }
    
        public DbSet<Login> Logins { get; set; }
        public DbSet<Mobile> Mobiles { get; set; }
    }
}
