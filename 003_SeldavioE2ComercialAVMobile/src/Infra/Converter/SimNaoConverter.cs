using System;
using System.Globalization;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Converter
{
    /// <summary>
    /// Shows a yes/no flag as "Sim" or "Não". The flag is an int (1 is yes) when valorInteiro is
    /// true, else text ("S" is yes).
    /// </summary>
    public class SimNaoConverter : IValueConverter
    {
        private readonly bool valorInteiro;

        public SimNaoConverter(bool valorInteiro)
        {
            this.valorInteiro = valorInteiro;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool sim = valorInteiro
                ? (int)value == 1
                : "S".Equals(value as string, StringComparison.OrdinalIgnoreCase);

            return sim ? "Sim" : "Não";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
