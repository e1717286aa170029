// Stand-in for the Android device and Xamarin.Forms' Android platform (see README).
namespace HostAndroid
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            return 0;
        }
    }
}
