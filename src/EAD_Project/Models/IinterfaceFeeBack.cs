/*
 * Contract for saving a feedback entry and removing one by id.
 */
namespace EAD_Project.Models
{
    public interface IinterfaceFeeBack
    {
        void saveFeedBack(FEEDBACK f);
        void removeFeedBack(int id);
    }
}
