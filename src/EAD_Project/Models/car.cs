/*
 * Two plain record classes. A car keeps make, model, year, power, price and image, all as strings.
 * A user keeps contact and location details with an integer count of bookings.
 */
namespace Ead_Project.Models
{
    public class car
    {
        public int Id { get; set; }
        public string make { get; set; }
        public string model { get; set; }
        public string year { get; set; }
        public string power { get; set; }
        public string price { get; set; }
        public string image { get; set; }
    }

    public class user
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string password { get; set; }
        public string phone { get; set; }
        public string email { get; set; }
        public string city { get; set; }
        public string country { get; set; }
        public int bookings { get; set; }
    }
}
