// Part of the stand-in for the Android device (stubs/HostAndroid, see README): the device services
// behind the app's Infra/Interfaces and XLabs' IDevice, which the Android head gives with Android's
// APIs. What Android would hand to another app (a PDF, a link, a call) is told on the screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Interfaces;
using XLabs.Ioc;
using XLabs.Platform.Device;
using XLabs.Platform.Services;

namespace HostAndroid
{
    /// <summary>SharedPreferences: the settings, kept in a file of the data folder across runs.</summary>
    internal class Preferencias : IParameterHandler
    {
        private static readonly object Trava = new object();

        public void WriteParameter(string key, string value)
        {
            lock (Trava)
            {
                var valores = Ler();
                valores[key] = value;
                File.WriteAllText(Aparelho.Atual.ArquivoPreferencias, JsonSerializer.Serialize(valores));
            }
        }

        /// <summary>A missing key gives an empty string, as SharedPreferences' default here.</summary>
        public string ReadParameter(string key)
        {
            lock (Trava)
                return Ler().TryGetValue(key, out var valor) ? valor : "";
        }

        private static Dictionary<string, string> Ler()
        {
            var arquivo = Aparelho.Atual.ArquivoPreferencias;
            return File.Exists(arquivo) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(arquivo)) : new Dictionary<string, string>();
        }
    }

    /// <summary>The clipboard holds the copied text, and the screen says what was copied.</summary>
    internal class AreaTransferencia : IClipboardService
    {
        public void CopyToClipboard(string text)
        {
            Aparelho.Atual.AreaTransferencia = text;
            Aparelho.Atual.Avisar("copiado: " + text);
        }
    }

    /// <summary>A PDF viewer: says which file it opens, after checking that the file exists.</summary>
    internal class VisualizadorPdf : IPDFView
    {
        public void OpenPdf(string filePath)
        {
            if (!File.Exists(filePath))
                throw new Exception("Arquivo não encontrado");
            Aparelho.Atual.Avisar("abre o PDF " + filePath);
        }
    }

    /// <summary>The browser: says which address it opens.</summary>
    internal class Navegador : IURLView
    {
        public void OpenInNativeBrowser(string url) => Aparelho.Atual.Avisar("abre o navegador em " + url);
    }

    /// <summary>
    /// The app's files: assets come from src/Droid/Assets, copied beside the host as an APK holds
    /// them; the personal folder is the one the host gives the app in its data folder.
    /// </summary>
    internal class Arquivos : ICopyFileHelper
    {
        public void CopyFromAssets(string pathToSave, string fileName)
        {
            var novo = Path.Combine(pathToSave, fileName);
            if (File.Exists(novo))
                return;
            try
            {
                File.Copy(Path.Combine(AppContext.BaseDirectory, "Assets", fileName), novo);
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao copiar assets. " + ex.Message);
            }
        }

        public void CopyFromResources(string pathToSave, string name, string ofType, string subpath) => throw new NotSupportedException();

        public string GetPersonalFolder()
        {
            var path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            if (!path.EndsWith(Path.DirectorySeparatorChar.ToString()))
                path += Path.DirectorySeparatorChar;
            return path;
        }
    }

    /// <summary>Closing the app ends the run; the action bar icon is told on the screen.</summary>
    internal class Aplicacao : IApplicationHandler
    {
        public void CloseApp() => Aparelho.Atual.Encerrar("o aplicativo fechou");

        public void SetActionBarIcon(string avatar) => Aparelho.Atual.MudarIcone(avatar);
    }

    /// <summary>The push token that the device stored when Firebase gave it one.</summary>
    internal class Push : IPushNotificationService
    {
        public const string Chave = "PUSH_TOKEN";

        public string GetDeviceToken() => new Preferencias().ReadParameter(Chave);
    }

    /// <summary>XLabs' device, handed out by the resolver: its serial number and its phone.</summary>
    internal class Dispositivo : IDevice, IPhoneService, IResolver
    {
        public string Id => "HOSTANDROID0001";

        public IPhoneService PhoneService => this;

        public void DialNumber(string number) => Aparelho.Atual.Avisar("liga para " + number);

        public T Resolve<T>() where T : class => this as T;
    }
}
