/*
 * Data class tying an answer to a question by QuesId and to a user by Username.
 */
namespace Ead_project.Models
{
    public partial class Answer
    {
        public int AnsId { get; set; }
        public int QuesId { get; set; }
        public string Username { get; set; }
    
        public virtual Question Question { get; set; }
        public virtual User User { get; set; }
    }
}
