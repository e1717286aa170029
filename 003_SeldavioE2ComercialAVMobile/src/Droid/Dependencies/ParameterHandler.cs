/*
 * Stores and reads string key/value settings in a private SharedPreferences file. Both methods use
 * MainActivity.CurrentContext, which must be set before either of them is called.
 */
using Android.Content;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(Seldavio.E2.Comercial.AV.Mobile.Droid.Dependencies.ParameterHandler))]

namespace Seldavio.E2.Comercial.AV.Mobile.Droid.Dependencies
{
    public class ParameterHandler : IParameterHandler
    {
        private const string PREFERENCES = "br.com.seldavio.e2comercial.milator";

        public void WriteParameter(string key, string value)
        {
            var editor = GetPreferences(MainActivity.CurrentContext).Edit();
            editor.PutString(key, value);
            // Commit writes synchronously, so a ReadParameter call made afterwards sees the new
            // value.
            editor.Commit();
        }

        public string ReadParameter(string key)
        {
            // A key that is not stored yields an empty string, not null.
            return GetPreferences(MainActivity.CurrentContext).GetString(key, "");
        }


        private static ISharedPreferences GetPreferences(Context context)
        {
            return context.GetSharedPreferences(PREFERENCES, FileCreationMode.Private);
        }

        
    }
}
