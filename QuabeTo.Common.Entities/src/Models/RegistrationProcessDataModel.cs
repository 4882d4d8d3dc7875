/*
 * Lookup lists for registration: countries, languages, and the countries where a registration
 * address is required.
 */
using System.Collections.Generic;

namespace QuabeTo.Common.Entities.Models
{
    public class RegistrationProcessDataModel
    {
        public List<CountryModel> Countries { get; set; }

        public List<LanguageModel> Languages { get; set; }

        public List<CountryModel> RegistrationAddressRequiredInCountries { get; set; }

    }
}
