/*
 * Teacher operations: saving a teacher returns an int status, while class, lecture and
 * announcement saves read their fields from the request and return redirect URLs.
 */
using System.Web;

namespace EAD_Project.Models
{
    public interface ITeacherRepository
    {

        int TeacherSave(Teacher tchr);
        string classSave(System.Web.HttpRequestBase Request);

        string uploadLec(System.Web.HttpRequestBase Request, System.Web.HttpServerUtilityBase Server);

        string announcment(System.Web.HttpRequestBase Request);

        TeacherHome setTeacherHome(string tchrId);
    }
}
