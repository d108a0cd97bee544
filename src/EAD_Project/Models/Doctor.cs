/*
 * Holds one doctor's record: contact details, fees, schedule, city, education, rating and
 * timestamps, mostly kept as strings. It also holds the reviews linked to that doctor. A new
 * doctor starts with an empty review set rather than null.
 */
using System;
using System.Collections.Generic;


namespace EAD_Project.Model
{
    public partial class Doctor
    {
        public Doctor()
        {
            // An empty HashSet lets callers add reviews without a null check, and it also drops a
            // review added twice.
            this.Reviews = new HashSet<Review>();
        }
    
        public int Doctor_id { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string Fees { get; set; }
        public string Specialty { get; set; }
        public string Phone_num { get; set; }
        public string Oppening_time { get; set; }
        public string Closing_time { get; set; }
        public string Days { get; set; }
        public string Gender { get; set; }
        /// <summary>
        /// Nullable, so a doctor can have no rating.
        /// </summary>
        public Nullable<int> Rating { get; set; }
        public string City { get; set; }
        public string Experince { get; set; }
        public string image { get; set; }
        public string Education { get; set; }
        public string Experience { get; set; }
        public Nullable<System.DateTime> Created_at { get; set; }
        public Nullable<System.DateTime> Last_update_at { get; set; }
        public string Is_active { get; set; }
    
        public virtual ICollection<Review> Reviews { get; set; }
    }
}
