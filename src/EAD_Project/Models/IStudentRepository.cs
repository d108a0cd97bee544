/*
 * Contract for saving a student, returning an int status code.
 */
using System.Web;

namespace EAD_Project.Models
{
    public interface IStudentRepository
    {

        int StudentSave(Student stu);

    }
}
