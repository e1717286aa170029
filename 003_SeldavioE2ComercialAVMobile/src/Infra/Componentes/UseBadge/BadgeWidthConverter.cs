/*
 * Computes a badge width that grows with the length of the text, starting from a base width given
 * at construction.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseBadge
{
    class BadgeWidthConverter : IValueConverter
    {
        readonly double baseWidth;
        private const double widthRatio = 0.33;
        public BadgeWidthConverter(double baseWidth)
        {
            this.baseWidth = baseWidth;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string str = value as string;

            // Null, non-string, empty or one-character values keep the plain base width.
            if (str == null || str.Length <= 1)
            {
                return baseWidth;
            }

            // Each character past the first adds 33% of the base: with base 20 and text "123", 20
            // * (1 + 0.33 * 2) = 33.2.
            return baseWidth * (1 + (widthRatio * (str.Length - 1)));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
