/*
 * Carries a set of doctors and a set of areas together for a view.
 */
using EAD_Project.Model;
using System.Collections.Generic;
using System.Web;

namespace EAD_Project.ViewModels
{
    public class ViewModel
    {
        public IEnumerable<Doctor> Doctors { get; set; }
        public IEnumerable<Area> Areas { get; set; }
    }
}
