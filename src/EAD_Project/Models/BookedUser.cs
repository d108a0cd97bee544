/*
 * Holds one booking's data as plain properties, with data-annotation attributes that make model
 * validation reject a missing userName, fare, noOfSeats, paymentVia, gender or cnic.
 */
using System;
using System.Web;
using System.ComponentModel.DataAnnotations;

namespace EAD_Project.Models
{
    public class BookedUser
    {
        public int bookingRef { get; set; }

        [Required(ErrorMessage = "Username is required")]
        public string userName { get; set; }

        /// <summary>
        /// Not marked Required, so a booking may carry no bus_id.
        /// </summary>
        public Nullable<int> bus_id { get; set; }

        [Required(ErrorMessage = "Fare is required")]
        public string fare { get; set; }

        /// <summary>
        /// Nullable so that an absent seat count binds as null and fails Required instead of
        /// defaulting to zero.
        /// </summary>
        [Required(ErrorMessage = "Seats is required")]
        public Nullable<int> noOfSeats { get; set; }
        public string boardingTerminal { get; set; }

        [Required(ErrorMessage = "Payment Method is required")]
        public string paymentVia { get; set; }

        [Required(ErrorMessage = "Gender is required")]
        public string gender { get; set; }

        [Required(ErrorMessage = "Cnic is required")]
        public string cnic { get; set; }
    }
}
