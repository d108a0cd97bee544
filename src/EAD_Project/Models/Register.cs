/*
 * Carries registration form input, with attributes giving fields display labels and validation
 * messages. Every field except imgFile and secQuestion is required, and password and age also get
 * length and range checks.
 */
using System;
using System.Web;
using System.ComponentModel.DataAnnotations;

namespace EAD_Project.Models
{
    public class Register
    {
        
        public string imgFile { get; set; }


        [Display(Name = "User Name")]
        [Required(ErrorMessage = "Enter user name.")]
        public string userName { get; set; }


        [Required(ErrorMessage = "Enter your first name.")]
        [Display(Name = "First Name")]
        public string firstName { get; set; }


        [Display(Name = "Last Name")]
        [Required(ErrorMessage = "Enter your last name.")]
        public string lastName { get; set; }

        [Required(ErrorMessage = "Enter your phone number")]
        [Display(Name = "Phone #")]
        public string mobileNumber { get; set; }

        [Display(Name = "Email")]
        [Required(ErrorMessage = "Please Enter an email.")]
        [DataType(DataType.EmailAddress, ErrorMessage = "Enter a valid email-address")]
        public string email { get; set; }

        /// <summary>
        /// Allows at most five characters, so a six-character password fails validation.
        /// </summary>
        [StringLength(5, ErrorMessage = "Password Length must be less than 5.")]
        [Required]
        [Display(Name = "Password")]
        public string password { get; set; }

        /// <summary>
        /// Not required, unlike secAnswer.
        /// </summary>
        [Display(Name = "Secret Question")]
        public string secQuestion { get; set; }

        [Required(ErrorMessage = "Answer the selected question.")]
        [Display(Name = "Secret Answer")]
        public string secAnswer { get; set; }

        /// <summary>
        /// Both bounds are inclusive, so 0 and 100 pass and 101 fails; being nullable, a missing
        /// age reaches Required as null.
        /// </summary>
        [Range(0, 100, ErrorMessage = "Age must not be greater than 100.")]
        [Required(ErrorMessage = "Age is required.")]
        [Display(Name = "Age")]
        public Nullable<int> age { get; set; }
    }
}
