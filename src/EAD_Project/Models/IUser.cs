/*
 * Contract for saving one Login and reading back all stored Login records.
 */
using System.Collections.Generic;
using System.Web;

namespace EAD_Project.Models
{
    public interface IUser
    {
        void save(Login lg);
        List<Login> login();
    }
}
