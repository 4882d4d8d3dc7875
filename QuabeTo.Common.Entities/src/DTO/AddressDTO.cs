/*
 * Holds one postal address: a required country id, an optional state id, free-text city, street,
 * zip and unit fields, and a typed state name.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace QuabeTo.Common.Entities.DTO
{
    public class AddressDTO
    {
        public int Id { get; set; }
        public int CountryId { get; set; }
        public CountryDTO Country { get; set; }
        public string City { get; set; }
        /// <summary>
        /// Nullable, so an address can exist without a state row, with StateNameEntered holding a
        /// typed state name beside it.
        /// </summary>
        public int? StateId { get; set; }
        public StateDTO State { get; set; }
        public string StateNameEntered { get; set; }
        public string StreetAddress { get; set; }
        public string ZipCode { get; set; }
        public string UnitNumber { get; set; }
    }
}
