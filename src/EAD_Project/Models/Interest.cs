/*
 * Holds one user's interest flags keyed by Username; Save_intrest sets each flag to 1 or 0.
 */
using System;

namespace Ead_project.Models
{
    public partial class Interest
    {
        public string Username { get; set; }
        public Nullable<int> Sports { get; set; }
        public Nullable<int> Movies { get; set; }
        public Nullable<int> Studies { get; set; }
        public Nullable<int> CSharp { get; set; }
    
        public virtual User User { get; set; }
    }
}
