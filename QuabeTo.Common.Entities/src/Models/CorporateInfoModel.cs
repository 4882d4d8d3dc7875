/*
 * Carries the company's public contact details: links to the terms and privacy pages, the website,
 * phone numbers, emails and a list of office addresses.
 */
using System.Collections.Generic;

namespace QuabeTo.Common.Entities.Models
{
    public class CorporateInfoModel
    {
        public string Link_TermsAndConditions { get; set; }
        public string Link_PrivacyStatement { get; set; }
        public string CorpWebsiteLink { get; set; }
        public string CorpPhoneNumber { get; set; }
        public string ContactPhoneNumber { get; set; }
        public string InfoEmail { get; set; }
        public string SupportEmail { get; set; }
        /// <summary>
        /// Nothing here creates this list, so it stays null until it is assigned.
        /// </summary>
        public List<AddressModel> CorpOfficeAddresses { get; set; }
    }
}
