/*
 * Checks a trimmed address against a case-insensitive whole-string pattern that needs a local
 * part, an @ sign and a domain with at least one dot.
 */
using System.Text.RegularExpressions;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Utils
{
    public class ValidacoesUtil
    {

        public bool ValidarEmail(string email)
        {
            email = email.Trim();

            return new Regex(@"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", RegexOptions.IgnoreCase)
            .IsMatch(email);
        }

    }
}
