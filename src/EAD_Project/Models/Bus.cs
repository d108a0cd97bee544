/*
 * Describes a bus trip as plain properties: route, terminal, departure and return times, trip
 * type, seat counts and per-seat fare, with no validation attributes.
 */
using System;
using System.Web;

namespace EAD_Project.Models
{
    public class Bus
    {
        public int Bus_Id { get; set; }
        public Nullable<int> TotalSeat { get; set; }
        public Nullable<System.DateTime> Dep_DateTime { get; set; }
        /// <summary>
        /// Nullable, so a trip can carry no return time.
        /// </summary>
        public Nullable<System.DateTime> Ret_DateTime { get; set; }
        public string Trip_Type { get; set; }
        public string Origin { get; set; }
        public string Destination { get; set; }
        public Nullable<int> noOfSeatAvailable { get; set; }
        public Nullable<int> fareOneSeat { get; set; }
        public string Terminal { get; set; }
    }
}
