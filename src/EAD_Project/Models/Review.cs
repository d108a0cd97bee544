using System;


namespace EAD_Project.Models
{
    public partial class Review
    {
        public int Review_id { get; set; }
        public string Review1 { get; set; }
        public Nullable<int> User_id { get; set; }
        /// <summary>
        /// Nullable, so a review may exist with no doctor or user linked.
        /// </summary>
        public Nullable<int> Doctor_id { get; set; }
    
        public virtual Doctor Doctor { get; set; }
        public virtual User User { get; set; }
    }
}
