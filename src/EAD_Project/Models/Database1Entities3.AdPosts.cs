/*
 * Entity Framework context that reaches the database through the named connection string. It
 * exposes sets for posts, feedback, users, products and items.
 */
namespace EAD_Project.Models
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
    public class Database1Entities3 : DbContext
    {
        public Database1Entities3()
            : base("name=Database1Entities3")
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Throwing here stops the context from building a model from code, so the model must
            // come from the mapping that the connection string names.
            throw new UnintentionalCodeFirstException();
        }
    
        public DbSet<ADD_POST> ADD_POST { get; set; }
        public DbSet<FEEDBACK> FEEDBACKs { get; set; }
        public DbSet<USER> USERs { get; set; }
        public DbSet<product> products { get; set; }
        public DbSet<item> items { get; set; }
    }
}
