/*
 * Contract for storing a post and for deleting one by its id.
 */
namespace EAD_Project.Models
{
    public interface IinterfaceAddPOST
    {
        bool saveAdd(ADD_POST ap);
        void removePost(int id);
    }
}
