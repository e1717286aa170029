using System;
using System.Globalization;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Converter
{
    /// <summary>
    /// Shows an attendance code as its protocol (Utils.FormatterProtocolo); null shows as empty
    /// text.
    /// </summary>
    public class AtendProtocoloConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return "";

            return Utils.Utils.FormatterProtocolo(value.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
