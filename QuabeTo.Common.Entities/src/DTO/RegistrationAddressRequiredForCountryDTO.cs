/*
 * Each row names a country where registration requires an address, with the time the row was
 * created.
 */
using System;

namespace QuabeTo.Common.Entities.DTO
{
    public class RegistrationAddressRequiredForCountryDTO
    {
        public int Id { get; set; }

        public int CountryId { get; set; }
        public CountryDTO Country { get; set; }

        public DateTime DateCreated { get; set; }
    }
}
