/*
 * Binding converter that turns an int region code into the Descricao of the matching Regiao,
 * returning an empty string for unknown codes or non-int input.
 */
using System;
using System.Globalization;
using Seldavio.E2.Comercial.AV.Mobile.Controller;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Converter
{
    class IdRegiaoToRegiaoConverter : IValueConverter
    {
        /// <summary>
        /// The region this instance converted last, which ConvertBack returns; null when none was
        /// found.
        /// </summary>
        private Regiao regiao;
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or non-int values skip the lookup and leave regiao as it was, so ConvertBack
            // keeps returning the previously found code.
            if (value is int)
            {
                int codigoRegiao = (int)value;
                regiao = new RegiaoController().RecuperarPorId(codigoRegiao);
                if (regiao != null)
                    return regiao.Descricao;
                return "";
            }
            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return regiao?.CodigoRegiao;
        }
    }
}
