/*
 * Shared string codes: Y/N flags, the table names "Doctors" and "Reviews", operation letters I, U
 * and D, and reply codes with their texts: "00" success, "01" sync not required, "02" no doctor
 * found.
 */
namespace EAD_Project.Utils
{
    public class AppConstants
    {
        public const string YES = "Y";
        public const string NO = "N";

        public const string tableNameDoctor = "Doctors";
        public const string tableNameReviews = "Reviews";

        public const string operationInsert = "I";
        public const string operationUpdate = "U";
        public const string operationDelete = "D";

        public const string succesRespCode = "00";
        public const string succesRespDesc = "Success";
        /// <summary>
        /// The sync-required text has no code of its own here, unlike the other two outcomes.
        /// </summary>
        public const string syncRequired = "Sync required";
        public const string syncNotRequiredCode = "01";
        public const string syncNotRequired = "Sync not required";
        public const string noResultRespCode = "02";
        public const string noResultDoctorList = "No doctor found";
        public const string noResultDoctorById = "No doctor found for this id";
    }
}
