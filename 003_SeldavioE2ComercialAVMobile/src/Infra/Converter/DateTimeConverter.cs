using System;
using System.Globalization;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Converter
{
    /// <summary>
    /// Shows a DateTime (or DateTime?) in the format given; null shows as empty text.
    /// </summary>
    public class DateTimeConverter : IValueConverter
    {
        private readonly string format;

        public DateTimeConverter(string format)
        {
            this.format = format;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return "";

            return ((DateTime)value).ToString(format);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
