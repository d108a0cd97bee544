/*
 * Defines the Entity Framework context, which finds its connection string under the name
 * Database2Entities4, and the product entity it maps. userMetaData marks most user fields as
 * Required.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.ComponentModel.DataAnnotations;

namespace EAD_project.Models
{
    public class userMetaData
    {
        [Required]
        public string name{ get; set; }
        public string age{ get; set; }
        [Required]
        public string address { get; set; }
        public string number { get; set; }
        [Required]
        public string loginName { get; set; }
        [Required]
        public string password{ get; set; }
        [Required]
        public string type{ get; set; }
    }
    //MAPPING BETEEN ENTITY FRAMEWORK 
    public class Database2Entities4 : DbContext
    {
        public Database2Entities4()
            : base("name=Database2Entities4")
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // product has no Id property, so its name is set as the primary key. Names must
            // therefore be unique, and a lookup by name elsewhere finds at most one row.
            modelBuilder.Entity<product>().HasKey(x => x.name);
        }

        public DbSet<cart> carts { get; set; }
        public DbSet<product> products { get; set; }
        public DbSet<user> users { get; set; }
    }

  //PRODUCT CLASS
   public class product
    {
        public string name { get; set; }
        public string brand { get; set; }
        public int price { get; set; }
        public int quantity { get; set; }
        public string type { get; set; }
        public string image { get; set; }
    }

}
