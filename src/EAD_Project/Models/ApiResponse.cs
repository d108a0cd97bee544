/*
 * Reply shapes for the doctor API. ApiResponse pairs a string code and description, shaped like
 * AppConstants' "00" and "Success", with a payload typed object, so it can carry, for example, a
 * list of DoctorLIstItem or one DoctorDetail. A DoctorDetail nests its areas, diseases and
 * reviews, and AllLogData groups changed doctors and reviews into one sync batch. These classes
 * carry data only and have no logic.
 */
namespace EAD_Project.Model
{
    using System;
    using System.Collections.Generic;

    public class ApiResponse
    {
        public string respCode { get; set; }
        public string respDesc { get; set; }
        public object data { get; set; }
    }

    public class DoctorLIstItem
    {
        public int id { get; set; }
        public string name { get; set; }
        public string speciality { get; set; }
        public float rating { get; set; }
        public string base64Image { get; set; }
    }

    public class DoctorDetail
    {
        public int id { get; set; }
        public string name { get; set; }
        /// <summary>
        /// Named specialization here but speciality in DoctorLIstItem, so the two shapes use
        /// different field names for the same idea.
        /// </summary>
        public string specialization { get; set; }
        public string phone { get; set; }
        public string image { get; set; }
        public string gender { get; set; }
        public string education { get; set; }
        public string experience { get; set; }
        public string isActive { get; set; }
        public float rating { get; set; }
        public List<AreaDetails> areaDetails { get; set; }
        public List<DiseaseDetail> diseaseDetails { get; set; }
        public List<ReviewsDetails> reviewDetails { get; set; }
    }

    public class AreaDetails
    {
        public int id { get; set; }
        public string name { get; set; }
        public string days { get; set; }
        public string fees { get; set; }
        public string start_time { get; set; }
        public string end_time { get; set; }
        /// <summary>
        /// Latitude and longitude are strings here while the Area entity stores float, so filling
        /// one from the other needs a conversion.
        /// </summary>
        public string latitude { get; set; }
        public string longitude { get; set; }
    }

    public class DiseaseDetail
    {
        public int id { get; set; }
        public string name { get; set; }
    }

    public class ReviewsDetails
    {
        public int id { get; set; }
        public string Comment { get; set; }
        public Nullable<int> DoctorId { get; set; }
        public Nullable<DateTime> createdAt { get; set; }
    }

    public class AllLogData
    {
        public List<DoctorDetail> insertedDoctors { get; set; }
        public List<DoctorDetail> updatedDoctors { get; set; }
        /// <summary>
        /// Deleted doctors travel as bare ids, while inserted and updated doctors carry full
        /// DoctorDetail records.
        /// </summary>
        public List<int> deletedDoctors { get; set; }
        public List<ReviewsDetails> reviewsList { get; set; }
        public DateTime syncTime { get; set; }
    }
}
