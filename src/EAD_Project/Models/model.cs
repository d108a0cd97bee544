/*
 * A car model name that belongs to a make through makeID.
 */
namespace Ead_Project.Models
{
    public class model
    {
        public int Id { get; set; }
        public int makeID { get; set; }
        public string modelName { get; set; }
    }
}
