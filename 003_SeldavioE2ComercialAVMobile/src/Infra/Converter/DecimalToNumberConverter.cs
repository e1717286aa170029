using System;
using System.Globalization;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Converter
{
    /// <summary>
    /// Shows a quantity as a whole number with group separators; null shows as empty text.
    /// </summary>
    public class DecimalToNumberConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return "";

            return ((decimal)value).ToString("N0");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
