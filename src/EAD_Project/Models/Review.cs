/*
 * Holds one review with its text, comment, creation time and active flag. It is tied to a doctor
 * and a user by optional ids.
 */
using System;


namespace EAD_Project.Model
{
    public partial class Review
    {
        public int Review_id { get; set; }
        public string Review1 { get; set; }
        public Nullable<int> User_id { get; set; }
        public Nullable<int> Doctor_id { get; set; }
        public string Coment { get; set; }
        public Nullable<System.DateTime> Created_at { get; set; }
        public string Is_active { get; set; }
    
        /// <summary>
        /// The doctor this review points to.
        /// </summary>
        public virtual Doctor Doctor { get; set; }
    }
}
