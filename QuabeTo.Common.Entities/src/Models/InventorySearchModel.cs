using System.Collections.Generic;

namespace QuabeTo.Common.Entities.Models
{
    public class InventorySearchModel
    {
        /// <summary>
        /// The lists start empty rather than null, so filters can be added without a null check and
        /// an empty list means no filter on that field.
        /// </summary>
        public InventorySearchModel()
        {
            Countries = new List<int>();
            Categories = new List<int>();
        }


        ///<summary>
        /// Read as Low, Medium or High
        /// </summary>
        public string RiskLevel { get; set; }
        
        /// <summary>
        /// This is free text, matched against InventoryListingModel.InvestmentObjective.
        /// </summary>
        public string Objective { get; set; }
        
        /// <summary>
        /// List of country ids.
        /// </summary>
        public List<int> Countries { get; set; }
        
        /// <summary>
        /// List of category ids.
        /// </summary>
        public List<int> Categories { get; set; }
        /// <summary>
        /// Both bounds default to 0 when a client omits them.
        /// </summary>
        public decimal MinAmountToInvest { get; set; }
        public decimal MaxAmountToInvest { get; set; }
        
        /// <summary>
        /// One of the supported languages on the platform.
        /// </summary>
        public string LanguageCode { get; set; }
    }
}
