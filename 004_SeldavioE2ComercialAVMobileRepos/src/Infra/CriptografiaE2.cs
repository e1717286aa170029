using System;
using System.Security.Cryptography;
using System.Text;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Infra
{
    /// <summary>
    /// One-way transform of the password before the app sends it to the server.
    /// </summary>
    public static class CriptografiaE2
    {
        /// <summary>
        /// SHA-256 of the UTF-8 text as 64 uppercase hexadecimal digits; a missing password stays
        /// missing, since logins by UC and digit send none.
        /// </summary>
        public static string Criptografar(string texto)
        {
            if (texto == null)
                return null;

            using (var sha = SHA256.Create())
            {
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(texto))).Replace("-", "");
            }
        }
    }
}
