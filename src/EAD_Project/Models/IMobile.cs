using System.Collections.Generic;
using System.Web;

namespace EAD_Project.Models
{
    /// <summary>
    /// Implemented by MobileRepository; lets the shop's phone storage be swapped or injected.
    /// </summary>
    public interface IMobile
    {
        void save(Mobile m);
        List<Mobile> newProduct();
    }
}
