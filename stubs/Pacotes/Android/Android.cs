// Stand-in for the few Android and Android support library members (Xamarin.Android, which no
// registry serves) that the shared code calls: only those members.
// The host sets the external files folder with Application.Context.ExternalFilesDirPath (until
// then GetExternalFilesDir returns null, as when external storage is unavailable), and may grant
// permissions ahead by adding them to Context.GrantedPermissions; a permission request is granted,
// as if the user accepted it, and raises ActivityCompat.PermissionRequested.
using System;
using System.Collections.Generic;

namespace Java.IO
{
    public class File
    {
        public File(string path)
        {
            AbsolutePath = System.IO.Path.GetFullPath(path);
        }

        public string AbsolutePath { get; }
    }
}

namespace Android.Content
{
    public class Context
    {
        /// <summary>
        /// The permissions the user granted to the app.
        /// </summary>
        public static ISet<string> GrantedPermissions { get; } = new HashSet<string>();

        /// <summary>
        /// The app's folder on external storage, or null when there is none.
        /// </summary>
        public string ExternalFilesDirPath { get; set; }

        /// <summary>
        /// The folder of the given type ("" for the root) in the app's external files folder,
        /// created when missing; null when there is no external storage.
        /// </summary>
        public Java.IO.File GetExternalFilesDir(string type)
        {
            if (ExternalFilesDirPath == null)
                return null;
            var pasta = System.IO.Path.Combine(ExternalFilesDirPath, type ?? "");
            System.IO.Directory.CreateDirectory(pasta);
            return new Java.IO.File(pasta);
        }
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }
}

namespace Android.App
{
    public class Activity : Android.Content.Context
    {
    }

    public class Application
    {
        public static Android.Content.Context Context { get; } = new Android.Content.Context();
    }
}

namespace Android.Support.V4.Content
{
    using Android.Content;
    using Android.Content.PM;

    public static class ContextCompat
    {
        public static Permission CheckSelfPermission(Context context, string permission)
        {
            return Context.GrantedPermissions.Contains(permission) ? Permission.Granted : Permission.Denied;
        }
    }
}

namespace Android.Support.V4.App
{
    using Android.App;
    using Android.Content;

    public static class ActivityCompat
    {
        /// <summary>
        /// Raised for each permission the app asks the user for, once it is granted.
        /// </summary>
        public static event Action<string> PermissionRequested;

        /// <summary>
        /// True only after the user denied the permission; the stand-in user never denies.
        /// </summary>
        public static bool ShouldShowRequestPermissionRationale(Activity activity, string permission)
        {
            return false;
        }

        /// <summary>
        /// Asks the user for the permissions; the stand-in user grants them.
        /// </summary>
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            foreach (var permission in permissions)
            {
                Context.GrantedPermissions.Add(permission);
                PermissionRequested?.Invoke(permission);
            }
        }
    }
}
