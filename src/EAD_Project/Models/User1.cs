/*
 * User account record in the User1 set; sign-up stores it, and sign-in compares UserName and
 * Password.
 */
namespace Ead_Project.Models
{
    public partial class User1
    {
        
        public int Id { get; set; }
       
        public string Name { get; set; }
        
        public string UserName { get; set; }
        
        public string Email { get; set; }
       
        public string Password { get; set; }
    }
}
