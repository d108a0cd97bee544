/*
 * Offer text row; readers take the one with the highest Id as current.
 */
namespace Ead_Project.Models
{
    public class specialOffer
    {
        public int Id { get; set; }
        public string offer { get; set; }
    }
}
