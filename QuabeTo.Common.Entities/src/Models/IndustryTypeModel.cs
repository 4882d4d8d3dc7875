using Newtonsoft.Json;
using static QuabeTo.Common.Utils.Constants;

namespace QuabeTo.Common.Entities.Models
{
    public class IndustryTypeModel
    {
        public int Id { get; set; }

        /// <summary>
        /// This is the industry code that corresponds to the industry.
        /// </summary>
        public string Code { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// This is the Industry Icon corresponding to the Small Icon Filename ... Example ind_type_TN.png
        /// </summary>
        [JsonIgnore]
        public string IconFileName
        {
            get
            {
                return "ind_type_" + Code.ToLower() + ".png";
            }
        }


        /// <summary>
        /// This is the Industry Icon corresponding to the Large Icon Filename ... Example ind_type_large_tn.png
        /// </summary>
        [JsonIgnore]
        public string IconFileNameLarge
        {
            get
            {
                return "ind_type_large_" + Code.ToLower() + ".png";
            }
        }

        /// <summary>
        /// This is the Industry Icon corresponding to the Map Marker Icon Filename ... Example ind_type_map_tn.png
        /// </summary>
        [JsonIgnore]
        public string MapMarkerIconFileName
        {
            get
            {
                return "ind_type_map_" + Code.ToLower() + ".png";
            }
        }


    }
}
