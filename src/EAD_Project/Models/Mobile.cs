/*
 * Describes one phone in the catalogue: image path, specification strings, company, model, status,
 * price and camera. Most fields carry Required messages; Path and Status do not.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.Spatial;
using System.Web;

namespace EAD_Project.Models
{
    public class Mobile
    {
        public int Id { get; set; }
        /// <summary>
        /// AddToCart fills only CompanyName, Model and Path from its cart string and leaves the
        /// other fields unset.
        /// </summary>
        public string Path { get; set; }
        [Required(ErrorMessage ="This must be a OS Name")]
        public string OS { get; set; }
        [Required(ErrorMessage ="This must be a Memory Name")]
        public string Memory { get; set; }
        [Required(ErrorMessage ="This must be a Colour Name")]
        public string Colour { get; set; }
        [Required(ErrorMessage ="This must be a Browser Name")]
        public string Browser { get; set; }
        [Required(ErrorMessage ="This must be a Processor Name")]
        public string Processor { get; set; }
        [Required(ErrorMessage ="This must be a RingTone Name")]
        public string RingTone { get; set; }
        [Required(ErrorMessage ="This must be a Company Name")]
        public string CompanyName { get; set; }
        [Required(ErrorMessage ="This must be a Model Name")]
        public string Model { get; set; }
        public string Status { get; set; }
        [Required(ErrorMessage ="This must be a Price")]
        public Nullable<int> Price { get; set; }
        [Required(ErrorMessage ="This must be a Camera")]
        public Nullable<int> Camera { get; set; }
    }
}
