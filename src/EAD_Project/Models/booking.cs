/*
 * One booking row that links a user Id to a car Id.
 */
namespace Ead_Project.Models
{
    public class booking
    {
        public int Id { get; set; }
        public int userID { get; set; }
        public int carID { get; set; }
    }
}
