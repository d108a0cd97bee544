/*
 * Declares a sync check that takes a date and time and has an ApiResponse as its result type.
 */
using EAD_Project.Model;
using EAD_Project.Utils;
using System;
using System.Web;

namespace EAD_Project.Services
{
    public class SyncService
    {
        public ApiResponse isSyncRequired(DateTime datetime)
        {
            return null;
        }
    }
}
