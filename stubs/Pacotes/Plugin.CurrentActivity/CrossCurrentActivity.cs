// Stand-in for Plugin.CurrentActivity, which no registry serves: only the members the app calls.
// The app runs in one activity of one application (stubs/Pacotes/Android).
using Android.App;
using Android.Content;

namespace Plugin.CurrentActivity
{
    public class CrossCurrentActivity
    {
        public static CrossCurrentActivity Current { get; } = new CrossCurrentActivity();

        public Activity Activity { get; } = new Activity();

        public Context AppContext => Application.Context;
    }
}
