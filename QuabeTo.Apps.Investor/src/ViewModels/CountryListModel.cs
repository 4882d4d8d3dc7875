/*
 * Holds one selectable country entry for a list: an id, a display name, an icon and whether it is
 * selected.
 */
using QuabeTo.Common.Entities.Models;

namespace QuabeTo.Apps.Investor.ViewModels
{
    public class CountryListModel : BaseViewModel
    {
        string _name;
        string _icon;
        int _id;
        bool _isSelected;
        public CountryListModel() : base(null) { }
        public int Id { get { return _id; } set { _id = value; OnPropertyChanged(); } }
        /// <summary>
        /// Unlike the other setters, this one raises a change only when the value actually differs.
        /// </summary>
        public bool IsSelected { get { return _isSelected; } set { if (_isSelected != value) { _isSelected = value; OnPropertyChanged(); } } }
        public string Name { get { return _name; } set { _name = value; OnPropertyChanged(); } }
        public string Icon { get { return _icon; } set { _icon = value; OnPropertyChanged(); } }
    }
}
