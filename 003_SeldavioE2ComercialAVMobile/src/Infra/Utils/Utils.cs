/*
 * Gathers static text helpers (digit extraction, splitting a phone string into a two-digit prefix
 * and the rest, protocol formatting, accent removal and platform font sizes). Its instance methods
 * hand URLs, PDF files, e-mail addresses, phone calls and clipboard text to platform services
 * obtained through the XLabs Resolver or Xamarin's DependencyService. GetDDD and GetFone both
 * clean their input with StringOnlyNumbers first, and EnviarEmail relies on ValidacoesUtil.
 * DiscarNumeroTelefone reports its own failures through AlertUtils, whereas AbrirURL, AbrirPDF and
 * EnviarEmail rethrow, leaving their callers to handle errors.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Interfaces;
using XLabs.Ioc;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Utils
{
    public class Utils
    {
        /// <summary>
        /// Resolves the platform's point size for a NamedSize as measured for a Label. ThemeStyle
        /// uses it for every font setter.
        /// </summary>
        public static double FontSize(NamedSize size)
        {
            return Device.GetNamedSize(size, typeof(Label));
        }

        public static string GetDDD(string fone)
        {
            fone = StringOnlyNumbers(fone);

            // Ten or more digits are read as a two-digit prefix plus the number: "(12) 3456-7890"
            // becomes "1234567890", which gives "12". Nine digits or fewer give an empty prefix.
            if (fone.Length <= 9)
            {
                return "";
            }
            else
            {
                return fone.Substring(0, 2).Trim();
            }
        }

        public static string GetFone(string fone)
        {
            fone = StringOnlyNumbers(fone);

            // Uses the same nine-digit threshold as GetDDD, so the two methods always split the
            // same way. The example above returns "34567890", while a nine-digit input is returned
            // whole.
            if (fone.Length <= 9)
            {
                return fone.Trim();
            }
            else
            {
                return fone.Substring(2, fone.Length - 2).Trim();
            }
        }

        public static string StringOnlyNumbers(string str)
        {
            if (str == null)
                return "";

            // Trims the string, then keeps each character for which Char.IsDigit holds. Null
            // returns an empty string, so the phone helpers never receive null.
            return new string(str.Trim().Where(Char.IsDigit).ToArray());
        }

        public void DiscarNumeroTelefone(string numeroTelefone)
        {
            try
            {
                if (string.IsNullOrEmpty(numeroTelefone))
                    throw new Exception("Nenhum número informado para efetuar a ligação.");

                var phoneService = Resolver.Resolve<XLabs.Platform.Device.IDevice>().PhoneService;
                if (phoneService != null)
                {
                    // Android dials through the XLabs phone service, and other platforms open a
                    // tel: URI. The null check on the service applies to every platform.
                    if (Device.OS == TargetPlatform.Android)
                    {
                        phoneService.DialNumber(numeroTelefone);
                    }
                    else
                    {
                        Device.OpenUri(new Uri("tel:"+ numeroTelefone));
                    }
                }
                else
                {
                    throw new Exception("Dispositivo não tem suporte à ligações.");
                }
            }
            catch (Exception e)
            {
                AlertUtils.Alert(e);
            }
        }

        public static string FormatterProtocolo(string protocoloCompleto)
        {
            // Splits off the last two characters as the second part, so "12345" becomes "M123/45".
            string numero = protocoloCompleto.Substring(0, protocoloCompleto.Length - 2);
            string ano = protocoloCompleto.Substring(protocoloCompleto.Length - 2, 2);
            return string.Format("M{0}/{1}",numero, ano);
        }

        public void AbrirURL(string url)
        {
            try
            {
                if (string.IsNullOrEmpty(url))
                {
                    throw new Exception("Nenhum endereço fornecido.");
                }

                if (!url.ToLower().StartsWith("http"))
                {
                    url = "http://" + url;
                }
                DependencyService.Get<IURLView>().OpenInNativeBrowser(url.Trim());
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public void AbrirPDF(string caminho)
        {
            try
            {
                if (string.IsNullOrEmpty(caminho))
                {
                    throw new Exception("Caminho do arquivo fornecido.");
                }

                if (!File.Exists(caminho))
                {
                    throw new Exception("Arquivo não encontrado.");
                }

                DependencyService.Get<IPDFView>().OpenPdf(caminho);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public void EnviarEmail(string email)
        {
            try
            {
                if (string.IsNullOrEmpty(email))
                {
                    throw new Exception("Nenhum e-mail informado.");
                }

                email = email.Trim();

                // Validation runs on the trimmed address, and that same trimmed address goes into
                // the mailto: URI.
                if (!new ValidacoesUtil().ValidarEmail(email))
                {
                    throw new Exception("E-mail fornecido não é valido.");
                }

                Device.OpenUri(new Uri("mailto:" + email));
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public string GetIdDispositivo()
        {
            var device = Resolver.Resolve<XLabs.Platform.Device.IDevice>();

            return device.Id;
        }

        public void CopyToClipboard(string text)
        {
            DependencyService.Get<IClipboardService>().CopyToClipboard(text);
        }

        public static string RemoveAcentos(string strAntiga)
        {
            var normalizedString = strAntiga.Normalize(NormalizationForm.FormD);
            var stringBuilder = new StringBuilder();

            foreach (char c in normalizedString)
            {
                // FormD splits a letter such as "ç" into "c" plus a combining mark. Dropping the
                // NonSpacingMark characters and then recomposing with FormC turns "ação" into
                // "acao".
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                {
                    stringBuilder.Append(c);
                }
            }
            return stringBuilder.ToString().Normalize(NormalizationForm.FormC);
        }
    }
}
