// Stand-in for the Android device and Xamarin.Forms' Android platform (stubs/HostAndroid, see README):
// it starts the app as MainActivity does, shows its pages as plain text and takes typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Acr.UserDialogs;
using Plugin.Toasts;
using Seldavio.E2.Comercial.AV.Mobile;
using Seldavio.E2.Comercial.AV.Mobile.Controller;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseEditor;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseEntry;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseSearchField;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Interfaces;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using XLabs.Ioc;

namespace HostAndroid
{
    /// <summary>
    /// The device with the app on it. Iniciar starts the app; Executar runs one command, lets the
    /// app work until it is idle and returns the screen; Tela returns the screen. Program reads the
    /// commands from standard input; tests call the same members.
    /// </summary>
    public class Aparelho : IDisposable
    {
        private static readonly TimeSpan EsperaMaxima = TimeSpan.FromSeconds(30);

        private readonly List<Alerta> alertas = new List<Alerta>();
        private readonly List<string> avisos = new List<string>();
        private readonly List<string> passagens = new List<string>();
        private readonly HashSet<Cell> celulasVistas = new HashSet<Cell>();
        private LacoPrincipal laco;
        private List<Page> aparecidas = new List<Page>();
        private List<Page> cadeia = new List<Page>();
        private string ultimaPassagem;
        private string ultimoCarregando;
        private TelaTexto ultimaTela;
        private Page ultimaPrincipal;

        /// <summary>The device the app runs on now.</summary>
        public static Aparelho Atual { get; private set; }

        /// <summary>True once the app has closed, crashed or been quit.</summary>
        public bool Encerrado { get; private set; }

        /// <summary>Why the run ended.</summary>
        public string Motivo { get; private set; }

        /// <summary>True when the run ended because the app crashed.</summary>
        public bool Falhou { get; private set; }

        /// <summary>The names of the pages shown, in order, each time the visible page changed.</summary>
        public List<string> PaginasVistas { get; } = new List<string>();

        /// <summary>The type name of the page on screen.</summary>
        public string PaginaAtual => PaginasVistas.LastOrDefault();

        /// <summary>The folder that holds the app's data on this device.</summary>
        public string PastaDados { get; private set; }

        /// <summary>The text on the clipboard.</summary>
        public string AreaTransferencia { get; internal set; }

        /// <summary>The icon of the action bar.</summary>
        public string Icone { get; private set; } = "ic_launcher";

        internal string ArquivoPreferencias => Path.Combine(PastaDados, "preferencias.json");

        private string ArquivoPermissoes => Path.Combine(PastaDados, "permissoes.txt");

        /// <summary>
        /// Starts the platform and the app, as Android starts MainActivity, and returns the first
        /// screen. Arguments: --dados folder (else SELDAVIO_DADOS, else a folder in the temporary
        /// folder), --tablet, and the push extras --origem N, --codigo-origem N, --codigo-uc N. The
        /// server addresses come from SELDAVIO_WEBAPI and SELDAVIO_PUSHAPI.
        /// </summary>
        public string Iniciar(string[] args)
        {
            var webApi = Variavel("SELDAVIO_WEBAPI");
            var pushApi = Variavel("SELDAVIO_PUSHAPI");
            Atual?.Dispose();
            Atual = this;
            PastaDados = Path.GetFullPath(Argumento(args, "--dados") ?? Environment.GetEnvironmentVariable("SELDAVIO_DADOS") ?? Path.Combine(Path.GetTempPath(), "HostAndroid"));
            VariaveisAmbiente.WebApiEndereco = webApi;
            VariaveisAmbiente.ServidorPushApi = pushApi;
            laco = new LacoPrincipal { ErroNaoTratado = Parou, AposCadaPasso = Observar };
            NoLaco(() =>
            {
                // The device's language, Portuguese (Brazil), for the main thread and the work it starts.
                CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo("pt-BR");
                Device.PlatformServices = new PlataformaAndroid(laco, this);
                Device.SetIdiom(args.Contains("--tablet") ? TargetIdiom.Tablet : TargetIdiom.Phone);
                Device.Info = new TelaAparelho(args.Contains("--tablet"));
                DependencyService.Register<ISystemResourcesProvider, RecursosSistema>();
                MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (pagina, a) =>
                    Mostrar(new Alerta(a.Title, a.Message, new[] { a.Accept, a.Cancel }, i => a.SetResult(i == 0), 1)));
                MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (pagina, a) =>
                {
                    var botoes = a.Buttons.Concat(new[] { a.Destruction, a.Cancel }).ToArray();
                    Mostrar(new Alerta(a.Title, null, botoes, i => a.SetResult(botoes[i]), botoes.Length - 1));
                });
                Carregar(args).SendStart();
            });
            return Esperar(null);
        }

        /// <summary>Runs one command, waits until the app is idle and returns the screen.</summary>
        public string Executar(string comando)
        {
            if (Encerrado)
                return "(" + Motivo + ")";
            string resposta = null;
            NoLaco(() => resposta = Comando(comando));
            return Esperar(resposta);
        }

        /// <summary>The screen: the visible page, the alerts and the loading message.</summary>
        public string Tela()
        {
            string texto = null;
            NoLaco(() => texto = MontarTela());
            return Encerrado ? "(" + Motivo + ")" : texto;
        }

        /// <summary>
        /// The number of the first control whose line contains the text; 0 when there is none.
        /// </summary>
        public int Numero(string texto)
        {
            var controles = ultimaTela?.Controles ?? new List<Controle>();
            var controle = controles.FirstOrDefault(c => c.Texto.Contains(texto, StringComparison.OrdinalIgnoreCase));
            return controle == null ? 0 : controles.IndexOf(controle) + 1;
        }

        /// <summary>Shows a notice from the device (a toast, a copied text, an opened file) once.</summary>
        public void Avisar(string texto)
        {
            lock (avisos)
                avisos.Add(texto);
        }

        /// <summary>Ends the run: the process of the app is gone.</summary>
        public void Encerrar(string motivo)
        {
            if (Encerrado)
                return;
            Motivo = motivo;
            Encerrado = true;
            laco?.Encerrar();
        }

        /// <summary>The action bar shows another icon; the screen says so when it changes.</summary>
        internal void MudarIcone(string icone)
        {
            if (icone != Icone)
                Avisar("ícone da barra: " + icone);
            Icone = icone;
        }

        public void Dispose()
        {
            Encerrar("fim");
            ToastNotificatorImplementation.Notified -= Notificado;
            Android.Support.V4.App.ActivityCompat.PermissionRequested -= PermissaoPedida;
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
            if (Atual == this)
                Atual = null;
        }

        /// <summary>
        /// MainActivity's steps on the stand-in: the app's folders in the data folder, the device's
        /// services and the plugins, the app's infrastructure, then the app with the push extras.
        /// </summary>
        private Application Carregar(string[] args)
        {
            // Environment.SpecialFolder.Personal is the app's files folder, as on Android.
            var pessoal = Directory.CreateDirectory(Path.Combine(PastaDados, "pessoal")).FullName;
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", pessoal);
            Android.App.Application.Context.ExternalFilesDirPath = Path.Combine(PastaDados, "externo");
            // Android keeps the permissions granted to the app until it is uninstalled.
            Android.Content.Context.GrantedPermissions.Clear();
            if (File.Exists(ArquivoPermissoes))
                Android.Content.Context.GrantedPermissions.UnionWith(File.ReadAllLines(ArquivoPermissoes));
            Android.Support.V4.App.ActivityCompat.PermissionRequested += PermissaoPedida;

            DependencyService.Register<IParameterHandler, Preferencias>();
            DependencyService.Register<IClipboardService, AreaTransferencia>();
            DependencyService.Register<IPDFView, VisualizadorPdf>();
            DependencyService.Register<IURLView, Navegador>();
            DependencyService.Register<ICopyFileHelper, Arquivos>();
            DependencyService.Register<IApplicationHandler, Aplicacao>();
            DependencyService.Register<IPushNotificationService, Push>();
            Resolver.SetResolver(new Dispositivo());
            ToastNotificatorImplementation.Notified += Notificado;
            // Firebase gives the device a token at its first start, and the app stores it.
            var preferencias = new Preferencias();
            if (preferencias.ReadParameter(Push.Chave) == "")
                preferencias.WriteParameter(Push.Chave, Guid.NewGuid().ToString("N"));

            try
            {
                new ApplicationController().IniciarInfraAplicacao();
            }
            catch (Exception e)
            {
                FalhaAoIniciar(e);
            }

            // The extras of the notification that opened the app.
            var origem = NotificacoesPushOrigem.SemNotificacao;
            int? codigoOrigem = null;
            int? codigoUc = null;
            if (args.Any(a => a == "--origem" || a == "--codigo-origem" || a == "--codigo-uc"))
            {
                origem = (NotificacoesPushOrigem)int.Parse(Argumento(args, "--origem") ?? "-1");
                codigoOrigem = int.Parse(Argumento(args, "--codigo-origem") ?? "0");
                if (codigoOrigem == 0)
                    codigoOrigem = null;
                codigoUc = int.Parse(Argumento(args, "--codigo-uc") ?? "0");
                if (codigoUc == 0)
                    codigoUc = null;
            }
            return new App(origem, codigoOrigem, codigoUc);
        }

        /// <summary>As MainActivity.HandleInitException: the error in an alert, then the app closes.</summary>
        private async void FalhaAoIniciar(Exception erro)
        {
            await AlertUtils.AlertAsync(erro);
            DependencyService.Get<IApplicationHandler>().CloseApp();
        }

        private void Notificado(ToastNotificationType tipo, string titulo, string texto) => Avisar("toast " + titulo + ": " + texto);

        /// <summary>The system asked the user, who granted the permission: the screen says so.</summary>
        private void PermissaoPedida(string permissao)
        {
            File.AppendAllLines(ArquivoPermissoes, new[] { permissao });
            Avisar("permissão pedida e concedida: " + permissao);
        }

        private static string Argumento(string[] args, string nome)
        {
            var i = Array.IndexOf(args, nome);
            return i >= 0 && i + 1 < args.Length ? args[i + 1] : null;
        }

        private static string Variavel(string nome)
        {
            var valor = Environment.GetEnvironmentVariable(nome);
            if (string.IsNullOrEmpty(valor))
                throw new ArgumentException("Defina " + nome + " com o endereço do servidor (./iniciar o faz).");
            return valor;
        }

        /// <summary>Runs the action on the main thread; what it throws crashes the app.</summary>
        private void NoLaco(Action acao)
        {
            laco.Invocar(() =>
            {
                try
                {
                    acao();
                }
                catch (Exception e)
                {
                    Parou(e);
                }
            });
        }

        private void Parou(Exception erro)
        {
            Avisar("O APLICATIVO PAROU: " + erro);
            Falhou = true;
            Encerrar("o aplicativo parou");
        }

        private void Mostrar(Alerta alerta)
        {
            lock (alertas)
                alertas.Add(alerta);
        }

        private string Esperar(string resposta)
        {
            var saida = new StringBuilder();
            if (resposta != null)
                saida.AppendLine(resposta);
            string tela = null;
            for (int vez = 0; vez < 3 && !Encerrado; vez++)
            {
                if (!laco.EsperarOcioso(() => { lock (alertas) return alertas.Count > 0; }, EsperaMaxima))
                    saida.AppendLine("(o aplicativo ainda está ocupado)");
                int vistas = celulasVistas.Count;
                tela = Tela();
                if (celulasVistas.Count == vistas)
                    break;
            }
            lock (avisos)
            {
                // The pages passed through during the step; the last one is on screen.
                foreach (var passagem in passagens.Take(passagens.Count - 1))
                    saida.AppendLine("» " + passagem);
                passagens.Clear();
                foreach (var aviso in avisos)
                    saida.AppendLine("aviso: " + aviso);
                avisos.Clear();
            }
            saida.Append(Encerrado ? "(" + Motivo + ")\n" : tela);
            return saida.ToString();
        }

        /// <summary>
        /// After each step of the main thread: the pages that came on screen appear and the ones
        /// that left disappear, as the platform tells them; shown pages get the platform, so their
        /// alerts are sent.
        /// </summary>
        private void Observar()
        {
            for (int vez = 0; vez < 5 && Application.Current?.MainPage != null; vez++)
            {
                var visiveis = new List<Page>();
                var presentes = new List<Page>();
                var raiz = Application.Current.MainPage;
                if (raiz != ultimaPrincipal)
                {
                    // Android's platform drops the modal pages when the main page is replaced.
                    while (ultimaPrincipal != null && raiz.Navigation.ModalStack.Count > 0)
                        raiz.Navigation.PopModalAsync(false);
                    ultimaPrincipal = raiz;
                }
                Descer(raiz.Navigation.ModalStack.LastOrDefault() ?? raiz, true, visiveis, presentes);
                cadeia = visiveis;
                foreach (var pagina in presentes)
                    pagina.IsPlatformEnabled = true;
                var saindo = aparecidas.Except(presentes).Reverse().ToList();
                var entrando = presentes.Except(aparecidas).ToList();
                aparecidas = presentes;
                foreach (var pagina in saindo)
                    pagina.SendDisappearing();
                foreach (var pagina in entrando)
                    pagina.SendAppearing();

                var nome = TelaTexto.Caminho(visiveis);
                if (nome != ultimaPassagem)
                {
                    lock (avisos)
                        passagens.Add(nome + (string.IsNullOrEmpty(visiveis.Last().Title) ? "" : ": " + visiveis.Last().Title));
                    PaginasVistas.Add(TelaTexto.Nome(visiveis.Last()));
                    ultimaPassagem = nome;
                }
                var carregando = TextoCarregando();
                if (carregando != ultimoCarregando && carregando != null)
                    Avisar("carregando: " + carregando);
                ultimoCarregando = carregando;
                if (saindo.Count == 0 && entrando.Count == 0)
                    break;
            }
        }

        /// <summary>
        /// Follows the page tree down: a flyout page holds its menu and its detail (the menu is
        /// visible while presented), a navigation or multi page its current page.
        /// </summary>
        private static void Descer(Page pagina, bool visivel, List<Page> visiveis, List<Page> presentes)
        {
            if (pagina == null)
                return;
            presentes.Add(pagina);
            if (visivel)
                visiveis.Add(pagina);
            if (pagina is FlyoutPage flyout)
            {
                Descer(flyout.Flyout, visivel && flyout.IsPresented, visiveis, presentes);
                Descer(flyout.Detail, visivel && !flyout.IsPresented, visiveis, presentes);
            }
            else if (pagina is IPageContainer<Page> container)
                Descer(container.CurrentPage, visivel, visiveis, presentes);
        }

        /// <summary>The title of the loading dialog on screen, null when none is.</summary>
        private static string TextoCarregando() => UserDialogs.LoadingText;

        private string MontarTela()
        {
            Observar();
            var tela = new TelaTexto(celulasVistas);
            tela.Montar(cadeia, cadeia.Last());
            if (TextoCarregando() is string carregando)
                tela.Linha("CARREGANDO: " + carregando);
            lock (alertas)
            {
                foreach (var alerta in alertas)
                {
                    tela.Linha("ALERTA " + alerta.Titulo + (alerta.Mensagem == null ? "" : ": " + alerta.Mensagem));
                    tela.Linha("  " + string.Join("  ", alerta.Respostas.Select((r, i) => "(" + (i + 1) + ") " + r)) + "  (answer N)");
                }
            }
            ultimaTela = tela;
            return tela.Texto;
        }

        private string Comando(string linha)
        {
            var partes = (linha ?? "").Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (partes.Length == 0)
                return null;
            var verbo = partes[0].ToLowerInvariant();
            var resto = linha.Trim().Substring(partes[0].Length).Trim();
            Alerta alerta;
            lock (alertas)
                alerta = alertas.LastOrDefault();

            switch (verbo)
            {
                case "quit":
                    Encerrar("fim");
                    return null;
                case "answer":
                    return alerta == null ? "não há alerta" : Responder(alerta, resto);
                case "back":
                    return alerta != null ? Responder(alerta, (alerta.Cancelar + 1).ToString()) : Voltar();
            }
            if (alerta != null)
                return "responda o alerta primeiro (answer N)";

            switch (verbo)
            {
                case "menu":
                    var flyout = aparecidas.OfType<FlyoutPage>().LastOrDefault();
                    if (flyout == null)
                        return "esta tela não tem menu";
                    flyout.IsPresented = !flyout.IsPresented;
                    return null;
                case "page":
                    var multi = cadeia.LastOrDefault(p => p is CarouselPage || p is TabbedPage);
                    var paginas = multi == null ? new List<Page>() : ((IElementController)multi).LogicalChildren.OfType<Page>().ToList();
                    if (!int.TryParse(resto, out int n) || n < 1 || n > paginas.Count)
                        return "não há página " + resto;
                    if (multi is CarouselPage carrossel)
                        carrossel.CurrentPage = (ContentPage)paginas[n - 1];
                    else
                        ((TabbedPage)multi).CurrentPage = paginas[n - 1];
                    return null;
                case "tap":
                case "type":
                case "pick":
                case "toggle":
                case "date":
                    var numero = resto.Split(' ', 2)[0];
                    var argumento = resto.Substring(numero.Length).Trim();
                    var controles = ultimaTela?.Controles ?? new List<Controle>();
                    if (!int.TryParse(numero, out int indice) || indice < 1 || indice > controles.Count)
                        return "não há controle " + numero;
                    return Agir(verbo, controles[indice - 1], argumento);
            }
            return "comando desconhecido: " + verbo + " (tap N, type N texto, pick N item, toggle N, date N dd/MM/aaaa, back, menu, answer N, page N, quit)";
        }

        private string Agir(string verbo, Controle controle, string argumento)
        {
            var elemento = controle.Elemento;
            if (elemento is VisualElement visual && !visual.IsEnabled || controle.Celula != null && !controle.Celula.IsEnabled)
                return "o controle está desativado";
            switch (verbo)
            {
                case "tap":
                    if (elemento is ToolbarItem item)
                        ((IMenuItemController)item).Activate();
                    else if (controle.Lista != null && controle.Grupo >= 0)
                        controle.Lista.NotifyRowTapped(controle.Grupo, controle.Linha, controle.Celula);
                    else if (controle.Lista != null)
                        controle.Lista.NotifyRowTapped(controle.Linha, controle.Celula);
                    else if (elemento is TableView tabela)
                        ((ITableViewController)tabela).Model.RowSelected(controle.Celula);
                    else if (elemento is Button botao)
                        botao.SendClicked();
                    else if (elemento is UseSearchFieldEntry busca)
                        busca.TouchDown();
                    else if (elemento is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                        foreach (var reconhecedor in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                            reconhecedor.SendTapped(view);
                    else
                        return "não se toca nesse controle: use type, pick, toggle ou date";
                    return null;
                case "type":
                    if (!(elemento is InputView campo) || campo.IsReadOnly || campo is UseSearchFieldEntry)
                        return "não se digita nesse controle";
                    Focar(campo, true);
                    campo.Text = Digitado(campo, argumento);
                    Focar(campo, false);
                    return null;
                case "pick":
                    if (!(elemento is Picker picker))
                        return "não é uma escolha";
                    int escolha = int.TryParse(argumento, out int i) && i >= 1 && i <= picker.Items.Count ? i - 1
                        : picker.Items.IndexOf(picker.Items.FirstOrDefault(t => string.Equals(t, argumento, StringComparison.OrdinalIgnoreCase))
                            ?? picker.Items.FirstOrDefault(t => t.Contains(argumento, StringComparison.OrdinalIgnoreCase)));
                    if (escolha < 0)
                        return "não há a opção " + argumento;
                    picker.SelectedIndex = escolha;
                    return null;
                case "toggle":
                    if (!(elemento is Switch chave))
                        return "não é uma chave";
                    chave.IsToggled = !chave.IsToggled;
                    return null;
                default:
                    if (!(elemento is DatePicker data))
                        return "não é uma data";
                    if (!DateTime.TryParseExact(argumento, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dia))
                        return "data inválida: " + argumento + " (dd/MM/aaaa)";
                    data.Date = dia;
                    return null;
            }
        }

        /// <summary>
        /// The text a field keeps when the user types these keys: Android cuts it at the field's
        /// maximum length, and the app's renderers at UseEntry's and UseEditor's own and drop a key
        /// that breaks UseEntry's ValidInput.
        /// </summary>
        private static string Digitado(InputView campo, string teclas)
        {
            var texto = "";
            foreach (var tecla in teclas)
            {
                var novo = texto + tecla;
                if (novo.Length > campo.MaxLength || campo is UseEntry entrada && novo.Length > entrada.MaxLength || campo is UseEditor editor && novo.Length > editor.MaxLength)
                    break;
                if (campo is UseEntry validada && !string.IsNullOrEmpty(validada.ValidInput) && !Regex.IsMatch(novo, validada.ValidInput))
                    continue;
                texto = novo;
            }
            return texto;
        }

        /// <summary>The keyboard focus that Android gives a field while the user types in it.</summary>
        private static void Focar(VisualElement campo, bool foco) => ((IElementController)campo).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, foco);

        /// <summary>
        /// Android's back key: an open menu closes; a modal page that does not handle it is closed;
        /// else the main page handles it, and when nothing does, the app leaves.
        /// </summary>
        private string Voltar()
        {
            var principal = Application.Current.MainPage;
            var modal = principal.Navigation.ModalStack.LastOrDefault();
            var menu = cadeia.OfType<FlyoutPage>().LastOrDefault(f => f.IsPresented);
            if (menu != null)
                menu.IsPresented = false;
            else if (modal != null)
            {
                if (!modal.SendBackButtonPressed())
                    principal.Navigation.PopModalAsync();
            }
            else if (!principal.SendBackButtonPressed())
                Encerrar("o aplicativo saiu (voltar na primeira tela)");
            return null;
        }

        private string Responder(Alerta alerta, string resposta)
        {
            int indice = int.TryParse(resposta, out int n) ? n - 1
                : alerta.Respostas.FindIndex(r => string.Equals(r, resposta, StringComparison.OrdinalIgnoreCase));
            if (indice < 0 || indice >= alerta.Respostas.Count)
                return "não há a resposta " + resposta;
            lock (alertas)
                alertas.Remove(alerta);
            alerta.Responder(alerta.Indices[indice]);
            return null;
        }

        /// <summary>An alert or action sheet waiting for the user's answer.</summary>
        private class Alerta
        {
            public readonly string Titulo;
            public readonly string Mensagem;
            public readonly List<string> Respostas = new List<string>();
            public readonly List<int> Indices = new List<int>();
            public readonly Action<int> Responder;
            public readonly int Cancelar;

            /// <summary>Answers that are null are not offered; cancelar is the back key's answer.</summary>
            public Alerta(string titulo, string mensagem, string[] botoes, Action<int> responder, int cancelar)
            {
                Titulo = titulo;
                Mensagem = mensagem;
                Responder = responder;
                for (int i = 0; i < botoes.Length; i++)
                {
                    if (botoes[i] == null)
                        continue;
                    if (i == cancelar)
                        Cancelar = Respostas.Count;
                    Respostas.Add(botoes[i]);
                    Indices.Add(i);
                }
            }
        }
    }
}
