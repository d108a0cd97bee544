/*
 * Entity Framework context over the connection string named Database_projectEntities13. It holds
 * doctors, areas (fees, days, hours, coordinates), diseases, reviews and six-part ratings, plus
 * logging rows of affected id, table and operation, and admin logins. Child rows point at a doctor
 * only through a nullable Doctor_id value with no navigation property. Several carry Created_at
 * and Last_update_at times and an Is_active string.
 */
namespace EAD_Project.Model
{
    using System;
    using System.Data.Entity;

    public class Database_projectEntities13 : DbContext
    {
        public Database_projectEntities13()
            : base("name=Database_projectEntities13")
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // These four key names use an underscore, so EF's Id or <type>Id rule misses them.
            // Rating, Logging and Admin use Id and need no setup.
            modelBuilder.Entity<Doctor>().HasKey(x => x.Doctor_id);
            modelBuilder.Entity<Area>().HasKey(x => x.Area_id);
            modelBuilder.Entity<Disease>().HasKey(x => x.Disease_id);
            modelBuilder.Entity<Review>().HasKey(x => x.Review_id);
        }

        public DbSet<Doctor> Doctors { get; set; }
        public DbSet<Area> Areas { get; set; }
        public DbSet<Disease> Diseases { get; set; }
        public DbSet<Review> Reviews { get; set; }
        public DbSet<Rating> Ratings { get; set; }
        public DbSet<Logging> Loggings { get; set; }
        public DbSet<Admin> Admins { get; set; }
    }

    public class Area
    {
        public int Area_id { get; set; }
        /// <summary>
        /// A nullable plain value: an area with null here belongs to no doctor, and nothing in the
        /// model enforces that the id exists.
        /// </summary>
        public Nullable<int> Doctor_id { get; set; }
        public string Name { get; set; }
        public string Fees { get; set; }
        public string days { get; set; }
        /// <summary>
        /// Stored as float, while AreaDetails carries coordinates as strings.
        /// </summary>
        public float logitude { get; set; }
        public float latitude { get; set; }
        public string Start_time { get; set; }
        public string End_time { get; set; }
        public Nullable<DateTime> Created_at { get; set; }
        public Nullable<DateTime> Last_update_at { get; set; }
        public string Is_active { get; set; }
    }

    public class Disease
    {
        public int Disease_id { get; set; }
        public Nullable<int> Doctor_id { get; set; }
        public string Disease_name { get; set; }
        public Nullable<DateTime> Created_at { get; set; }
        public Nullable<DateTime> Last_update_at { get; set; }
        public string Is_active { get; set; }
    }

    public class Rating
    {
        public int Id { get; set; }
        public Nullable<int> Doctor_id { get; set; }
        public Nullable<int> Atitude { get; set; }
        public Nullable<int> Caring { get; set; }
        public Nullable<int> Concern { get; set; }
        public Nullable<int> Courteous { get; set; }
        public Nullable<int> Knowledge { get; set; }
        public Nullable<int> Punctuality { get; set; }
        public string Is_active { get; set; }
    }

    public class Logging
    {
        public int Id { get; set; }
        public Nullable<int> Affected_id { get; set; }
        public string Table_name { get; set; }
        /// <summary>
        /// Both are free strings. AppConstants defines values of that shape: "Doctors" and
        /// "Reviews" for tables, and "I", "U" and "D" for operations.
        /// </summary>
        public string Operation_code { get; set; }
        public Nullable<DateTime> Updated_at { get; set; }
    }

    public class Admin
    {
        public int Id { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
