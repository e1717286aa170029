using System;
using System.Globalization;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Converter
{
    /// <summary>
    /// Shows a phone number as "(DDD) number", with a hyphen before the last four digits; a number
    /// without area code shows without the parentheses.
    /// </summary>
    public class PhoneFormatterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string ddd = Utils.Utils.GetDDD(value as string);
            string fone = Utils.Utils.GetFone(value as string);

            if (fone.Length > 4)
                fone = fone.Insert(fone.Length - 4, "-");

            return ddd == "" ? fone : string.Format("({0}) {1}", ddd, fone);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
