/*
 * Contract with a single operation that adds a product record.
 */
namespace EAD_Project.Models
{
    public interface IinterfaceProducts
    {
        void addProduct(product p);
    }
}
