/*
 * Login contract: takes a user name and password, returns a string.
 */
using System;
using System.Web;

namespace EAD_Project.Models
{
    public interface IHomeRepository
    {

        string logIn(string userName, String password);

    }
}
