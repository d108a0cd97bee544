/*
 * Entity Framework context using the connection string named Database1Entities, with one set for
 * each of users, cars, bookings, models, messages and special offers. OnModelCreating adds no
 * configuration, so conventions decide the mappings.
 */
using System.Data.Entity;
using System.Data.Entity.Infrastructure;

namespace Ead_Project.Models
{
    public class Database1Entities : DbContext
    {
        public Database1Entities()
            : base("name=Database1Entities")
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
        }

        public DbSet<user> users { get; set; }
        public DbSet<car> cars { get; set; }
        public DbSet<booking> bookings { get; set; }
        public DbSet<model> models { get; set; }
        public DbSet<message> messages { get; set; }
        public DbSet<specialOffer> specialOffers { get; set; }
    }
}
