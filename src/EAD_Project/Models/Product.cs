/*
 * Product entity with an integer key, an image, price text and a name.
 */
namespace EAD_Project.Models
{
    public class product
    {
        public int Id { get; set; }
        public string image { get; set; }
        public string price { get; set; }
        public string name { get; set; }
    }
}
