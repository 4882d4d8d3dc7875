/*
 * State view model, built either empty or by copying the fields of a StateDTO.
 */
using QuabeTo.Common.Entities.DTO;

namespace QuabeTo.Common.Entities.Models
{
    public class StateModel
    {
        public StateModel()
        {
        }
        public StateModel(StateDTO dto)
        {
            // A null DTO leaves the defaults in place: Id and CountryId stay 0, and Name and
            // LocalizedName stay null.
            if (dto != null)
            {
                this.Id = dto.Id;
                this.CountryId = dto.CountryId;
                this.Name = dto.Name;
                this.LocalizedName = dto.LocalizedName;
            }
        }
        public int Id { get; set; }
        public int CountryId { get; set; }
        public string Name { get; set; }
        public string LocalizedName { get; set; }
    }
}
