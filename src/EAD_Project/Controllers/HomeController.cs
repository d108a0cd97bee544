using System;
using System.Web;
using System.Web.Mvc;

namespace EAD_Project.Controllers
{
    public partial class HomeController : Controller
    {
    }
}
