/*
 * Entity Framework context that reaches the database through the connection string named
 * Database1Entities6, and exposes the Ads and Users tables.
 */
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Web;
using System.Web.Mvc;

namespace EAD_Project.Models
{
    public class Database1Entities6 : DbContext
    {
        public Database1Entities6()
            : base("name=Database1Entities6")
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // This refuses Code First model building, so the mapping must come from the configured
            // model.
            throw new UnintentionalCodeFirstException();
        }

        public DbSet<Ad> Ads { get; set; }
        public DbSet<User> Users { get; set; }
    }
}
