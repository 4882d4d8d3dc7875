namespace QuabeTo.Apps.Investor.ViewModels
{
    /// <summary>
    /// Turns a bool into its opposite, e.g. to hide content while the busy indicator shows.
    /// </summary>
    public class InverseBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value is bool b ? !b : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value is bool b ? !b : value;
        }
    }
}
