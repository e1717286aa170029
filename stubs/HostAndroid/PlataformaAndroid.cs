// Part of the stand-in for the Android device (stubs/HostAndroid, see README): what Xamarin.Forms'
// Android platform gives Xamarin.Forms (Device.PlatformServices, the system resources, the ticker).
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace HostAndroid
{
    /// <summary>
    /// Device.PlatformServices on the stand-in: the runtime platform is Android, the main thread is
    /// the host's loop, and what Android would hand to another app (a URI) is told on the screen.
    /// </summary>
    internal class PlataformaAndroid : IPlatformServices
    {
        private readonly LacoPrincipal laco;
        private readonly Aparelho aparelho;

        public PlataformaAndroid(LacoPrincipal laco, Aparelho aparelho)
        {
            this.laco = laco;
            this.aparelho = aparelho;
        }

        public bool IsInvokeRequired => !laco.NaThreadPrincipal;

        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => laco.Postar(action);

        public void StartTimer(TimeSpan interval, Func<bool> callback) => laco.IniciarTemporizador(interval, callback);

        public Ticker CreateTicker() => new TickerAndroid(laco);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

        /// <summary>Android's text sizes in scaled pixels.</summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Caption: return 12;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Title: return 24;
                case NamedSize.Header: return 96;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri, cancellationToken);

        /// <summary>Only Application.Properties uses it, and the app keeps its settings elsewhere.</summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        public void OpenUriAction(Uri uri) => aparelho.Avisar("abre " + uri);

        public void QuitApplication() => aparelho.Encerrar("o aplicativo saiu");

        /// <summary>Nothing is drawn, so every view measures one line of text.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 20));
    }

    /// <summary>The screen: a phone of 360 x 640 or a tablet of 800 x 1280, upright.</summary>
    internal class TelaAparelho : DeviceInfo
    {
        public TelaAparelho(bool tablet)
        {
            ScalingFactor = tablet ? 2 : 3;
            ScaledScreenSize = tablet ? new Size(800, 1280) : new Size(360, 640);
            PixelScreenSize = new Size(ScaledScreenSize.Width * ScalingFactor, ScaledScreenSize.Height * ScalingFactor);
            CurrentOrientation = DeviceOrientation.Portrait;
        }

        public override Size PixelScreenSize { get; }

        public override Size ScaledScreenSize { get; }

        public override double ScalingFactor { get; }
    }

    /// <summary>The theme's system styles, which the app does not use: none.</summary>
    internal class RecursosSistema : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>Animation frames on the main thread, every 16 ms while an animation runs.</summary>
    internal class TickerAndroid : Ticker
    {
        private readonly LacoPrincipal laco;
        private bool ligado;

        public TickerAndroid(LacoPrincipal laco)
        {
            this.laco = laco;
        }

        protected override void EnableTimer()
        {
            ligado = true;
            laco.IniciarTemporizador(TimeSpan.FromMilliseconds(16), () =>
            {
                if (ligado)
                    SendSignals();
                return ligado;
            });
        }

        protected override void DisableTimer() => ligado = false;
    }
}
