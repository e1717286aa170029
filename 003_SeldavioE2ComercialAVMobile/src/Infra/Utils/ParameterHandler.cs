/*
 * Forwards key/value parameter reads and writes to a platform IParameterHandler from
 * DependencyService. The handler is resolved by the first constructor call and shared by all
 * instances through a static field.
 */
using Seldavio.E2.Comercial.AV.Mobile.Infra.Interfaces;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Utils
{
    public class ParameterHandler
    {
        static IParameterHandler handler;
        public ParameterHandler()
        {
            if (handler == null)
            {
                handler = DependencyService.Get<IParameterHandler>(); ;
            }
        }

        public void WriteParameter(string key, string value)
        {
            if (handler == null)
            {
                return;
            }
            handler.WriteParameter(key, value);
        }

        public string ReadParameter(string key)
        {
            // With no platform implementation resolved, reads yield an empty string and writes are
            // skipped.
            if (handler == null)
            {
                return "";
            }
            return handler.ReadParameter(key);
        }

    }
}
