/*
 * A cart line ties a user name (uName) to a product with integer price and quantity. A user holds
 * a login name, password and type string.
 */
namespace EAD_project.Models
{
    public class cart
    {
        public int Id { get; set; }
        public string uName { get; set; }
        public string product { get; set; }
        public int price { get; set; }
        public int quantity { get; set; }
    }

    public class user
    {
        public int Id { get; set; }
        public string loginName { get; set; }
        public string password { get; set; }
        public string type { get; set; }
    }
}
