/*
 * Binding converter that turns a UcModel into the Descricao of the Bairros record matching its
 * CodigoRegiao and CodigoBairro, and keeps that record so ConvertBack can return its code.
 * Anything else converts to an empty string.
 */
using System;
using System.Globalization;
using Seldavio.E2.Comercial.AV.Mobile.Controller;
using Seldavio.E2.Comercial.AV.Mobile.Model;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Converter
{
    class IdBairroToBairroConverter : IValueConverter
    {
        /// <summary>
        /// Overwritten by each Convert that receives a UcModel, and set to null when the lookup
        /// finds nothing; other inputs leave it unchanged.
        /// </summary>
        private Bairros bairro;
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
          
            if (value is UcModel)
            {
                UcModel uc = ((UcModel)value);
                bairro = new BairroController().RecuperarPorId(uc.CodigoRegiao, uc.CodigoBairro);
                
                if (bairro != null)
                    return bairro.Descricao;
                return "";
            }
            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Ignores value and returns the code found by the latest Convert on this instance, or
            // null when it found none.
            return bairro?.CodigoBairro;
        }
    }
}
