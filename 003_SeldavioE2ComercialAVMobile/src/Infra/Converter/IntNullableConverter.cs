using System;
using System.Globalization;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Converter
{
    /// <summary>
    /// Two-way between an int? and the text of an entry: null is empty text, and empty text or
    /// text that is not a whole number is null.
    /// </summary>
    public class IntNullableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? "" : value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int numero;
            if (int.TryParse(value as string, out numero))
                return numero;

            return null;
        }
    }
}
