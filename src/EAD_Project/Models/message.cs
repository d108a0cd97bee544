/*
 * A user message holding the sender's user Id and its text, written by userDAL.saveMsg.
 */
namespace Ead_Project.Models
{
    public class message
    {
        public int Id { get; set; }
        public int userID { get; set; }
        public string msg { get; set; }
    }
}
