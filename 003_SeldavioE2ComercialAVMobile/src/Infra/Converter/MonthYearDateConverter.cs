using System;
using System.Globalization;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Converter
{
    /// <summary>
    /// Shows the month and year of a date ("MM/yyyy"); null shows as empty text.
    /// </summary>
    public class MonthYearDateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return "";

            return ((DateTime)value).ToString("MM/yyyy");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
