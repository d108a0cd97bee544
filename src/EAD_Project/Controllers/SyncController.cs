/*
 * Web API endpoints that report, from the change log, what changed after a time the client
 * supplies. GetDateTime compares that time with the newest log timestamp and answers whether a
 * sync is needed. getSyncData reads every log entry newer than that time and groups the entries
 * into inserted, updated and deleted doctors plus changed reviews, building doctor and review
 * details through SearchDoctorService. Both return an ApiResponse with a response code and
 * description, and the data call also carries the grouped payload.
 */
using EAD_Project.Model;
using EAD_Project.Services;
using EAD_Project.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Http;

namespace EAD_Project.Controllers
{
    public class SyncController : ApiController
    {
        Database_projectEntities13 db=new Database_projectEntities13();
        public ApiResponse GetDateTime(DateTime time)
        {
            ApiResponse response = new ApiResponse();
            // With no log rows Max yields null and MinValue is used, so any client time counts as
            // current.
            DateTime updatedTime = db.Loggings.Max(x => x.Updated_at) ?? DateTime.MinValue;
            // Example: a client time of 10:00 against a newest log of 10:05 gives a negative
            // result, so a sync is reported as required; an equal or later time reports none
            // needed.
            int compareRes=DateTime.Compare(time,updatedTime);
            if(compareRes<0)
            { 
                response.respCode = AppConstants.succesRespCode;
                response.respDesc = AppConstants.syncRequired;
            }
            else
            {
                response.respCode = AppConstants.syncNotRequiredCode;
                response.respDesc = AppConstants.syncNotRequired;
            }
            return response;
        }



        /// <summary>
        /// Exposes the method under the action name syncData for the action route in WebApiConfig.
        /// </summary>
        [ActionName("syncData")]

        public ApiResponse getSyncData(DateTime time)
        {
            ApiResponse response = new ApiResponse();
            List<DoctorDetail> updatedDoctorDetails = new List<DoctorDetail>();
            SearchDoctorService sds = new SearchDoctorService();
            List<DoctorDetail> insertedDoctorDetails = new List<DoctorDetail>();
            List<ReviewsDetails> reviewList = new List<ReviewsDetails>();
            List<int> deletedDoctors = new List<int>();
            int affected_id=0;
            // Only strictly newer entries are read, so an entry stamped exactly at the client's
            // time is not returned.
            List<Logging> listOfUpdatedDoctors=db.Loggings.Where(x => (x.Updated_at>time)).ToList();
            // Each log row produces its own entry, so a doctor changed twice appears twice; rows
            // for other tables, and doctor rows with another operation code, are skipped.
            foreach (Logging logging in listOfUpdatedDoctors)
            {
                if (AppConstants.tableNameDoctor.Equals(logging.Table_name))
                {
                    if(AppConstants.operationInsert.Equals(logging.Operation_code))
                    {
                        affected_id = (int)logging.Affected_id;
                        Doctor newDoctor = db.Doctors.Find(affected_id);
                        // Details are built from the doctor's current row, not from its state at
                        // the logged time.
                        DoctorDetail newDoctorDetail = sds.doctorDetailsLog(newDoctor);
                        insertedDoctorDetails.Add(newDoctorDetail);


                    }else if(AppConstants.operationUpdate.Equals(logging.Operation_code))
                    {
                        affected_id = (int)logging.Affected_id;
                        Doctor updatedDoctor = db.Doctors.Find(affected_id);
                        DoctorDetail UpdatedDoctorDetail = sds.doctorDetailsLog(updatedDoctor);
                        updatedDoctorDetails.Add(UpdatedDoctorDetail);
                    }
                    else if (AppConstants.operationDelete.Equals(logging.Operation_code))
                    {
                        affected_id = (int)logging.Affected_id;
                        // Deleted doctors are sent only as ids.
                        deletedDoctors.Add(affected_id);
                    }
                                

                }else if(AppConstants.tableNameReviews.Equals(logging.Table_name))
                {
                    // Review entries are mapped whatever their operation code.
                    affected_id = (int)logging.Affected_id;
                    Review rev = db.Reviews.Find(affected_id);
                    ReviewsDetails rd = sds.mapReviews(rev);
                    reviewList.Add(rd);
                }
            }
            AllLogData allLogData = new AllLogData();
            allLogData.deletedDoctors = deletedDoctors;
            allLogData.updatedDoctors = updatedDoctorDetails;
            allLogData.insertedDoctors = insertedDoctorDetails;
            allLogData.reviewsList = reviewList;
            // syncTime is the current time from App_Utils, read after the log query has run.
            allLogData.syncTime = App_Utils.getCurrentUtcTime();
            response.data = allLogData;
            response.respCode = AppConstants.succesRespCode;
            response.respDesc = AppConstants.succesRespDesc;
            return response;
        }
       


    }
}
