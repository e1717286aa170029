/*
 * Exposes License.Key as a compile-time constant, which is inlined into calling code when it is
 * compiled.
 */
namespace Seldavio.E2.Comercial.AV.Mobile
{
    public static class License
    {
        public const string Key = "YOUR_LICENSE_KEY";
    }
}
