/*
 * Looks up doctors and shapes them into response objects, using one data context held in the db
 * field that every method queries. searchDoctors chooses one query branch from which of its four
 * filter strings are non-empty, collects Doctor entities, and passes them to mapResponse, which
 * adds a per-doctor score from doctorRatingsAverage and wraps the list in an ApiResponse.
 * findDoctorDetaisByid, allDoctorsDetails and doctorDetailsLog build DoctorDetail objects by
 * reading a doctor's Area and Disease rows by Doctor_id, and the first two also read Review rows.
 * Not-found cases are reported through respCode and respDesc values from AppConstants, not through
 * exceptions.
 */
using EAD_Project.Model;
using EAD_Project.Utils;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace EAD_Project.Services
{
    public class SearchDoctorService
    {
        #region Load the Doctors detaisl
        /// <summary>
        /// Created with the service and shared by all its methods. Every query below goes through
        /// this one instance, including the per-doctor lookups made inside loops.
        /// </summary>
        Database_projectEntities13 db = new Database_projectEntities13();

        /// <summary>
        /// From the searching filters the doctor list it load
        /// </summary>
        /// <param name="disease">disease</param>
        /// <param name="speciality">speciality</param>
        /// <param name="area">area</param>
        /// <param name="name">name</param>
        /// <returns>ApiResponse </returns>
        public ApiResponse searchDoctors(string disease = "",string speciality="",string area="",string name="" )
        {
            // filters contain the list of the filters avaliable  
            List<Doctor> doctors = new List<Doctor>();

            //query for searching by doctor name only
            if (disease == ""&& speciality == ""&& area == "" && name != "")
            {
               // Each branch tests all four arguments, so at most one branch runs. The fifteen
               // branches cover every combination except all four empty, which leaves the list
               // empty and yields the no-result response. Only "" marks a filter as unused, so a
               // null argument counts as a set filter. Matching uses plain equality on the stored
               // values.
               doctors = db.Doctors.Where(x => x.Name == name).ToList();
            }

            //query for searching by doctor Speciality only
            if (disease == "" && area == "" && name == "" && speciality != "")
            {
                // This branch replaces the empty list with every doctor whose Specialty equals the
                // argument.
                doctors = db.Doctors.Where(x => x.Specialty == speciality).ToList();
            }

            //query for searching by doctor Areas only
            if (disease == "" && speciality == "" && name == "" && area !="" )
            {
                // Area rows carry a Doctor_id, so a doctor is reached through each Area row whose
                // Name matches. A doctor with two matching Area rows is found and added twice.
                List<Area> areas = new List<Area>();
                areas = db.Areas.Where(x => x.Name == area).ToList();
                foreach (Model.Area area1 in areas)
                {
                    var id = area1.Doctor_id;
                    // Find looks the doctor up by key. This makes one lookup per matching Area
                    // row.
                    Doctor dr = db.Doctors.Find(id);
                    doctors.Add(dr);
                }
            }

            //query for searching by Disease only
            if (area == "" && speciality == "" && name == "" && disease != "")
            {
                // This branch works like the area-only branch, but starts from Disease rows whose
                // Disease_name matches. It adds one Find result per matching row.
                List<Disease> dis = db.Diseases.Where(x => x.Disease_name == disease).ToList();

                foreach (Model.Disease disease1 in dis)
                {
                    var id = disease1.Doctor_id;
                    Doctor dr = db.Doctors.Find(id);
                    doctors.Add(dr);
                }
            }

            //query for searching by Area and Name
            if (area != "" && speciality == "" && name != "" && disease == "")
            {
                // This branch is an intersection: a doctor is kept only if it owns an Area row
                // with the given name and its own Name also matches. It runs one Doctors query per
                // matching Area row.
                List<Area> areas = db.Areas.Where(x => x.Name == area).ToList();
                foreach (Model.Area area1 in areas)
                {
                    var list = db.Doctors.Where(x => x.Doctor_id == area1.Doctor_id && x.Name == name).ToList();
                    doctors.AddRange(list);
                }
            }

            //query for searching by Area and Speciality
            if (area != "" && speciality != "" && name == "" && disease == "")
            {
                // This works like area and name, but the second condition is the doctor's
                // Specialty instead of Name.
                List<Area> areas = db.Areas.Where(x => x.Name == area).ToList();
                foreach (Model.Area area1 in areas)
                {
                    var list = db.Doctors.Where(x => x.Doctor_id == area1.Doctor_id && x.Specialty == speciality).ToList();
                    doctors.AddRange(list);
                }
            }

            //query for searching by Name and Disease
            if (area == "" && speciality == "" && name != "" && disease != "")
            {

                // This keeps doctors that own a Disease row with the given name and whose Name
                // also matches. It runs one query per Disease row.
                List<Disease> dis = db.Diseases.Where(x => x.Disease_name == disease).ToList();
                foreach (Model.Disease disease1 in dis)
                {
                    var list = db.Doctors.Where(x => x.Doctor_id == disease1.Doctor_id && x.Name == name).ToList();
                    doctors.AddRange(list);
                }
            }

            //query for searching by Name and Speciality
            if (area == "" && speciality != "" && name != "" && disease == "")
            {
                // Both fields live on Doctor, so a single query is enough and no join through Area
                // or Disease rows is needed.
                doctors = db.Doctors.Where(x => x.Name == name && x.Specialty == speciality).ToList();
            }

            //query for searching by Speciality and Disease
            if (area == "" && speciality != "" && name == "" && disease != "")
            {
                // This keeps doctors that own a matching Disease row and have the given Specialty.
                List<Disease> dis = db.Diseases.Where(x => x.Disease_name == disease).ToList();
                foreach (Model.Disease disease1 in dis)
                {
                    var list = db.Doctors.Where(x => x.Doctor_id == disease1.Doctor_id && x.Specialty == speciality).ToList();
                    doctors.AddRange(list);
                }
            }

            //query for searching by Speciality Name and Disease
            if (area == "" && speciality != "" && name != "" && disease != "")
            {
                // Every Disease row with the given name is checked against a doctor who must match
                // both Name and Specialty.
                List<Disease> dis = db.Diseases.Where(x => x.Disease_name == disease).ToList();
                foreach (Model.Disease disease1 in dis)
                {
                    var list = db.Doctors.Where(x => x.Doctor_id == disease1.Doctor_id && x.Name==name && x.Specialty==speciality).ToList();
                    doctors.AddRange(list);
                }
            }

            //query for searching by Area Speciality and Name
            if (area != "" && speciality != "" && name != "" && disease == "")
            {
                // Each matching Area row contributes its doctor only if both Specialty and Name
                // also match.
                List<Area> areas = db.Areas.Where(x => x.Name == area).ToList();
                foreach (Model.Area area1 in areas)
                {
                    var list = db.Doctors.Where(x => x.Doctor_id == area1.Doctor_id && x.Specialty == speciality && x.Name == name).ToList();
                    doctors.AddRange(list);
                }
            }

            //query for searching by Area and Disease
            if (area != "" && speciality == "" && name == "" && disease != "")
            {
                List<Doctor> listDoctors1 = new List<Doctor>();
                List<Doctor> listDoctors2 = new List<Doctor>();
                List<Doctor> listDoctors3 = new List<Doctor>();
                // Unlike the other pairs, area and disease are combined as a union. listDoctors2
                // gets doctors with a matching Area row, and listDoctors3 gets doctors with a
                // matching Disease row. Both are appended without removing duplicates. For
                // example, a doctor with one Area row for the area and one Disease row for the
                // disease appears twice.
                List<Model.Area> areas = db.Areas.Where(x => x.Name == area).ToList();
                List<Model.Disease> dis = db.Diseases.Where(x => x.Disease_name == disease).ToList();
                foreach (Model.Area area1 in areas)
                {
                    listDoctors2.AddRange(db.Doctors.Where(x => x.Doctor_id == area1.Doctor_id).ToList());
                }
                foreach (Model.Disease disease1 in dis)
                {
                    listDoctors3.AddRange(db.Doctors.Where(x => x.Doctor_id == disease1.Doctor_id).ToList());
                }
                listDoctors1.AddRange(listDoctors2);
                listDoctors1.AddRange(listDoctors3);
                doctors = listDoctors1;
            }

            //query for searching by Name Area and Disease
            if (area != "" && speciality == "" && name != "" && disease != "")
            {
                List<Doctor> listDoctors1 = new List<Doctor>();
                List<Doctor> listDoctors2 = new List<Doctor>();
                List<Doctor> listDoctors3 = new List<Doctor>();
                // This is the same union of area matches and disease matches, with each side also
                // requiring the doctor's Name to match.
                List<Model.Area> areas = db.Areas.Where(x => x.Name == area).ToList();
                List<Model.Disease> dis = db.Diseases.Where(x => x.Disease_name == disease).ToList();
               
                foreach (Model.Area area1 in areas)
                {
                    listDoctors2.AddRange(db.Doctors.Where(x => x.Doctor_id == area1.Doctor_id && x.Name == name).ToList());
                }
                foreach (Model.Disease disease1 in dis)
                {
                    listDoctors3.AddRange(db.Doctors.Where(x => x.Doctor_id == disease1.Doctor_id && x.Name == name).ToList());
                }
             
                listDoctors1.AddRange(listDoctors2);
                listDoctors1.AddRange(listDoctors3);
                doctors = listDoctors1;
            }

            //query for searching by Speciality Area and Disease
            if (area != "" && speciality != "" && name == "" && disease != "")
            {
                List<Doctor> listDoctors1 = new List<Doctor>();
                List<Doctor> listDoctors2 = new List<Doctor>();
                List<Doctor> listDoctors3 = new List<Doctor>();
                // This is the same union of area matches and disease matches, with each side also
                // requiring the doctor's Specialty to match.
                List<Model.Area> areas = db.Areas.Where(x => x.Name == area).ToList();
                List<Model.Disease> dis = db.Diseases.Where(x => x.Disease_name == disease).ToList();
                foreach (Model.Area area1 in areas)
                {
                    listDoctors2.AddRange(db.Doctors.Where(x => x.Doctor_id == area1.Doctor_id && x.Specialty == speciality).ToList());
                }
                foreach (Model.Disease disease1 in dis)
                {
                    listDoctors3.AddRange(db.Doctors.Where(x => x.Doctor_id == disease1.Doctor_id && x.Specialty == speciality).ToList());
                }
                listDoctors1.AddRange(listDoctors2);
                listDoctors1.AddRange(listDoctors3);
                doctors = listDoctors1;
            }

            if (area != "" && speciality != "" && name != "" && disease != "")
            {
                List<Doctor> listAllDoctors = new List<Doctor>();
                List<Doctor> listDoc1 = new List<Doctor>();
                List<Doctor> listDoc2 = new List<Doctor>();
                // With all four filters set, the result is the union of doctors matching area,
                // speciality and name and doctors matching disease, speciality and name. A doctor
                // satisfying both sides is listed twice.
                List<Model.Area> areas = db.Areas.Where(x => x.Name == area).ToList();
                List<Model.Disease> dis = db.Diseases.Where(x => x.Disease_name == disease).ToList();
                foreach (Model.Area area1 in areas)
                {
                    listDoc1.AddRange(db.Doctors.Where(x => x.Doctor_id == area1.Doctor_id && x.Specialty==speciality && x.Name == name).ToList());
                }
                foreach (Model.Disease disease1 in dis)
                {
                    listDoc2.AddRange(db.Doctors.Where(x => x.Doctor_id == disease1.Doctor_id && x.Specialty == speciality && x.Name == name).ToList());
                }

                listAllDoctors.AddRange(listDoc1);
                listAllDoctors.AddRange(listDoc2);

                doctors = listAllDoctors;
            }


            // On the no-result path, data is left unset and only the code and description from
            // AppConstants are filled.
            if (doctors == null || doctors.Count==0)
            {
                return new ApiResponse 
                { 
                    respCode = AppConstants.noResultRespCode,
                    respDesc = AppConstants.noResultDoctorList 
                };
            }
            return mapResponse(doctors);
        }

        /// <summary>
        /// Map the Response of the doctors list  and rating for the doctors
        /// </summary>
        /// <returns>ApiResponse</returns>
        private ApiResponse mapResponse(List<Doctor> doctors)
        {
            // This builds one DoctorLIstItem per entry, keeping the input order and any repeated
            // doctors. Each entry calls doctorRatingsAverage, so mapping n doctors runs n ratings
            // queries.
            ApiResponse response = new ApiResponse();
            List<DoctorLIstItem> listResponse = new List<DoctorLIstItem>();
            foreach (var item in doctors)
            {
                 DoctorLIstItem doctor = new DoctorLIstItem();
                doctor.name = item.Name;
                doctor.speciality = item.Specialty;    
                doctor.id = item.Doctor_id;
                doctor.rating = doctorRatingsAverage(item.Doctor_id);
                // The stored image value is assigned to base64Image without any conversion here.
                doctor.base64Image = item.image;
                listResponse.Add(doctor);
            }
            response.data = listResponse;
            response.respCode = AppConstants.succesRespCode;
            response.respDesc = AppConstants.succesRespDesc;
            return response;
        }
        #endregion Load the Doctors detaisl

        #region Doctor Detaisls Start
        /// <summary>
        /// load the the Doctors detalis by doctor id
        /// </summary>
        /// <param name="id">doctor id</param>
        /// <returns>ApiResponse</returns>
        public ApiResponse findDoctorDetaisByid(int id)
        {
            ApiResponse response = new ApiResponse();
            // Find looks up the doctor by primary key. A null result means no doctor has this id.
            Doctor drResponse = db.Doctors.Find(id);
            if(drResponse==null)
            {
                // In this case data stays unset, and the caller tells the outcome apart by
                // respCode.
                response.respCode = AppConstants.noResultRespCode;
                response.respDesc = AppConstants.noResultDoctorById;
                return response;
            }
            return mapDoctorDetails(drResponse);
        }

        /// <summary>
        /// map the result and the rating for the doctor it will those in 1 request 
        /// </summary>
        /// <param name="dr">doctor</param>
        /// <returns>ApiResponse</returns>
        private ApiResponse mapDoctorDetails(Doctor dr)
        {
            // This makes four more queries for one doctor, for ratings, areas, diseases and
            // reviews, so the single-id lookup returns everything in one response.
            ApiResponse response = new ApiResponse();
            DoctorDetail doctor = new DoctorDetail();
                doctor.name = dr.Name;
                doctor.specialization = dr.Specialty;
                doctor.phone = dr.Phone_num;
                doctor.image = dr.image;
                doctor.gender = dr.Gender;
                doctor.id = dr.Doctor_id;
                doctor.education = dr.Education;
                doctor.experience = dr.Experience;
                doctor.isActive = dr.Is_active;
                doctor.rating = doctorRatingsAverage(dr.Doctor_id);
                // Each Area row becomes one AreaDetails carrying its days, fee, name, start and
                // end times and coordinates. The coordinates are turned into strings with
                // ToString.
                List<Model.Area> areaDetails = db.Areas.Where(x => x.Doctor_id == dr.Doctor_id).ToList();
                doctor.areaDetails = new List<AreaDetails>();
            foreach (Model.Area item in areaDetails)
            {
                AreaDetails ai = new AreaDetails();
                ai.id = item.Area_id;
                ai.days = item.days;
                ai.fees = item.Fees;
                ai.name = item.Name;
                ai.start_time = item.Start_time;
                ai.end_time = item.End_time;
                ai.latitude = item.latitude.ToString();
                ai.longitude = item.logitude.ToString();
                doctor.areaDetails.Add(ai);
            }
                // Only the name and id of each Disease row linked to this doctor are exposed.
                List<Model.Disease> listDis = db.Diseases.Where(x => x.Doctor_id == dr.Doctor_id).ToList();
                doctor.diseaseDetails = new List<DiseaseDetail>();
            foreach (Model.Disease item in listDis)
            {
                DiseaseDetail di=new DiseaseDetail();
                di.name=item.Disease_name;
                di.id=item.Disease_id;
                doctor.diseaseDetails.Add(di);
            }
                // The review's Coment field is mapped to Comment, and Doctor_id is carried back on
                // each review.
                List<Model.Review> reviews =db.Reviews.Where(x => x.Doctor_id == dr.Doctor_id).ToList();
                doctor.reviewDetails = new List<ReviewsDetails>();

           
            foreach (Model.Review item in reviews)
            {
                ReviewsDetails rd= new ReviewsDetails();
                rd.id = item.Review_id;
                rd.Comment = item.Coment;
                rd.DoctorId = item.Doctor_id;
                rd.createdAt = item.Created_at;
                doctor.reviewDetails.Add(rd);
            }
            response.data = doctor;
            response.respCode = AppConstants.succesRespCode;
            response.respDesc = AppConstants.succesRespDesc;
            return response;
        }

        /// <summary>
        /// Return rating of the doctor
        /// </summary>
        /// <param name="id">doctor id</param>
        /// <returns>decimal value</returns>
        public float doctorRatingsAverage(int id)
        {
            //find the all raging for the doctor 
            List<Rating> listRatings= db.Ratings.Where(x => x.Doctor_id == id).ToList();

            //convert then into values 
            int att = 0;
            // There is one running total per rating category: attitude, caring, concern,
            // courteous, knowledge and punctuality.
            int caring = 0;
            int conn = 0; int cour = 0; int know = 0; int pun = 0;
            // Each sum is cast back to int after adding one row's score for that category.
            foreach (Rating item in listRatings)
            {
                att = (int)(att + item.Atitude);
                caring = (int)(caring + item.Caring);
                conn = (int)(conn + item.Concern);
                cour = (int)(cour + item.Courteous);
                know = (int)(know + item.Knowledge);
                pun = (int)(pun + item.Punctuality);

            }
            //get all values 
            float resultcount= att + caring + conn + cour + know + pun;

            //find the execed value 
            int count = listRatings.Count;

            // The result is the mean score per category per rating. It divides the grand total by
            // count times six, and because resultcount is a float the division keeps fractions.
            // For example, two ratings summing 24 and 30 give 54 / (2 * 6) = 4.5.
            if (count != 0)
            {
                //return rating of the doctor
                return resultcount / (count * 6);
            }
            else
            {
                // A doctor with no ratings gets 0, which also avoids dividing by zero. This cannot
                // be told apart from ratings that are all zero.
                return 0;
            }
           
        }

        /// <summary>
        /// find the reviews of the doctor by the id 
        /// </summary>
        /// <param name="id">doctor id for reviews </param>
        /// <returns>List<Review></returns>
        public List<Review> doctorReviews(int id)
        {
            //find the all the reviews usign the doctor id 
            List<Review> listresult = db.Reviews.Where(x => x.Doctor_id ==id).ToList();
           


            // The Review entities are returned without mapping. A doctor without reviews, or an
            // unknown id, gives an empty list.
            return listresult;
        }
        #endregion Doctor Detaisls End






        #region Doctor Dashboard
        /// <summary>
        /// This does the same mapping as mapDoctorDetails, but returns the bare DoctorDetail so
        /// allDoctorsDetails can gather many into one list.
        /// </summary>
        private DoctorDetail mapAllDoctorDetails(Doctor dr)
        {
            DoctorDetail doctor = new DoctorDetail();
            doctor.name = dr.Name;
            doctor.specialization = dr.Specialty;
            doctor.phone = dr.Phone_num;
            doctor.image = dr.image;
            doctor.gender = dr.Gender;
            doctor.id = dr.Doctor_id;
            doctor.education = dr.Education;
            doctor.experience = dr.Experience;
            doctor.isActive = dr.Is_active;
            // The rating, area, disease and review reads here make four queries for each doctor
            // mapped.
            doctor.rating = doctorRatingsAverage(dr.Doctor_id);
            List<Model.Area> areaDetails = db.Areas.Where(x => x.Doctor_id == dr.Doctor_id).ToList();
            doctor.areaDetails = new List<AreaDetails>();
            foreach (Model.Area item in areaDetails)
            {
                AreaDetails ai = new AreaDetails();
                ai.id = item.Area_id;
                ai.days = item.days;
                ai.fees = item.Fees;
                ai.name = item.Name;
                ai.start_time = item.Start_time;
                ai.end_time = item.End_time;
                ai.latitude = item.latitude.ToString();
                ai.longitude = item.logitude.ToString();
                doctor.areaDetails.Add(ai);
            }
            List<Model.Disease> listDis = db.Diseases.Where(x => x.Doctor_id == dr.Doctor_id).ToList();
            doctor.diseaseDetails = new List<DiseaseDetail>();
            foreach (Model.Disease item in listDis)
            {
                DiseaseDetail di = new DiseaseDetail();
                di.name = item.Disease_name;
                di.id = item.Disease_id;
                doctor.diseaseDetails.Add(di);
            }
            List<Model.Review> reviews = db.Reviews.Where(x => x.Doctor_id == dr.Doctor_id).ToList();
            doctor.reviewDetails = new List<ReviewsDetails>();


            foreach (Model.Review item in reviews)
            {
                ReviewsDetails rd = new ReviewsDetails();
                rd.id = item.Review_id;
                rd.Comment = item.Coment;
                rd.DoctorId = item.Doctor_id;
                rd.createdAt = item.Created_at;
                doctor.reviewDetails.Add(rd);
            }

            return doctor;
        }

        public ApiResponse allDoctorsDetails()
        {
            // This loads every doctor and then maps each one, giving 1 + 4n queries for n doctors.
            // For example, 10 doctors take 41 queries. An empty table still returns success with
            // an empty list.
            List<Doctor> doctors = db.Doctors.ToList();
            List<DoctorDetail> listDoctorDetails = new List<DoctorDetail>();
            ApiResponse response = new ApiResponse();
            foreach (var item in doctors)
            {
                DoctorDetail dr = mapAllDoctorDetails(item);
                listDoctorDetails.Add(dr);
            }
            response.respCode = AppConstants.succesRespCode;
            // Instead of the success description used elsewhere, respDesc carries the current UTC
            // time from App_Utils.getCurrentUtcTime as a string.
            response.respDesc = App_Utils.getCurrentUtcTime().ToString();
            response.data = listDoctorDetails; 
            return response;
        }
        #endregion Doctor Dashboard

        #region  For Login

        /// <summary>
        /// This takes a Doctor the caller already holds, rather than looking one up by id. It fills
        /// the same fields as the dashboard mapping but stops after diseases, so reviewDetails is
        /// left unset. Its rating still comes from doctorRatingsAverage, which costs one query.
        /// </summary>
        public DoctorDetail doctorDetailsLog(Doctor dr)
        {
            DoctorDetail doctor = new DoctorDetail();
            doctor.name = dr.Name;
            doctor.specialization = dr.Specialty;
            doctor.phone = dr.Phone_num;
            doctor.image = dr.image;
            doctor.gender = dr.Gender;
            doctor.id = dr.Doctor_id;
            doctor.education = dr.Education;
            doctor.experience = dr.Experience;
            doctor.isActive = dr.Is_active;
            doctor.rating = doctorRatingsAverage(dr.Doctor_id);
            // The Area rows are read by the given doctor's id, so dr must carry a valid Doctor_id
            // for areas and diseases to be found.
            List<Model.Area> areaDetails = db.Areas.Where(x => x.Doctor_id == dr.Doctor_id).ToList();
            doctor.areaDetails = new List<AreaDetails>();
            foreach (Model.Area item in areaDetails)
            {
                AreaDetails ai = new AreaDetails();
                ai.id = item.Area_id;
                ai.days = item.days;
                ai.fees = item.Fees;
                ai.name = item.Name;
                ai.start_time = item.Start_time;
                ai.end_time = item.End_time;
                ai.latitude = item.latitude.ToString();
                ai.longitude = item.logitude.ToString();
                doctor.areaDetails.Add(ai);
            }
            List<Model.Disease> listDis = db.Diseases.Where(x => x.Doctor_id == dr.Doctor_id).ToList();
            doctor.diseaseDetails = new List<DiseaseDetail>();
            foreach (Model.Disease item in listDis)
            {
                DiseaseDetail di = new DiseaseDetail();
                di.name = item.Disease_name;
                di.id = item.Disease_id;
                doctor.diseaseDetails.Add(di);
            }
            return doctor;
        }
        #endregion For Login

        #region For Reviews
        /// <summary>
        /// This converts one Review into the ReviewsDetails shape, mapping Coment to Comment. It
        /// matches the per-review copy the detail mappers do inline.
        /// </summary>
        public ReviewsDetails mapReviews(Review review)
        {
            ReviewsDetails reviewsDetails = new ReviewsDetails();
            reviewsDetails.id = review.Review_id;
            reviewsDetails.Comment = review.Coment;
            reviewsDetails.DoctorId = review.Doctor_id;
            reviewsDetails.createdAt = review.Created_at;
            return reviewsDetails;
        }
        #endregion For Reviews
    }
}
