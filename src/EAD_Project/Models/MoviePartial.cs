/*
 * View model carrying a movie's display fields without Id; controllers fill it field by field from
 * Movie1 before rendering lists and partials.
 */
using System.Data.Entity;
using System.Web;


namespace Ead_Project.Models
{
    public class MoviePartial
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string PathImage { get; set; }
        public string Actors { get; set; }
        public string Directors { get; set; }
        public string MovieType { get; set; }
        public string Showing { get; set; }
        public string Timings { get; set; }
    }
}
