/*
 * Declares an empty internal class with no members, state or behavior.
 */
namespace EAD_Project.Controllers
{
    class Model1
    {
    }
}
