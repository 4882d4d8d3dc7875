using Newtonsoft.Json;
using QuabeTo.Common.Entities.DTO;
using System;

namespace QuabeTo.Common.Entities.Models
{
    public class CountryModel
    {

        /// <summary>
        /// The parameterless constructor is kept for serializers.
        /// </summary>
        public CountryModel()
        {}

        /// <summary>
        /// A null dto leaves every field at its default (Id 0, null strings, IsActive false), so
        /// the caller never gets an exception here.
        /// </summary>
        public CountryModel(CountryDTO dto)
        {
            if (dto != null)
            {
                this.Id = dto.Id;
                this.Code = dto.Code;
                this.Name = dto.Name;
                this.LocalizedName = dto.LocalizedName;
                this.CultureInfo = dto.CultureInfo;
                this.AreaCode = dto.AreaCode;
                this.Region = dto.Region;
                this.IsActive = dto.IsActive;
            }
        }


        /// <summary>
        /// Id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Code
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// Name in this country's preferred language.
        /// </summary>
        public string LocalizedName { get; set; }

        /// <summary>
        /// This is the culture information for this country - data being used by the service integration as well as the user interface.
        /// </summary>
        public string CultureInfo { get; set; }

        /// <summary>
        /// Area code of the country ... this is the international dial number.
        /// </summary>
        public string AreaCode { get; set; }

        /// <summary>
        /// Region of the world for this country.
        /// </summary>
        public string Region { get; set; }

        /// <summary>
        /// Active Status 
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// This is the name of the country including the area/region code.
        /// </summary>
        [JsonIgnore]
        public string DisplayName
        {
            get
            {
                // Example: Name "Canada" with AreaCode "1" gives "Canada   (+1)". The three spaces
                // are part of the layout.
                return Name + "   (+" + AreaCode + ")";
            }
        }

        [JsonIgnore]
        public string IconFileName
        {
            get
            {
                // Code must be set; "US" gives "fl_us.png". ToLower uses the current culture.
                return "fl_" + Code.ToLower() + ".png";
            }
        }
    }
}
