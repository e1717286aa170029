/*
 * Starts the app in two stages and then routes the user to a screen. IniciarInfraAplicacao runs
 * first: it queues the pt-BR culture on the main thread, prepares local folders and files, opens
 * the SQLite database into ConexaoBase.Conexao, and registers IoC, the toast service and
 * AutoMapper, which the controllers rely on later. IniciaAplicativo then reads saved UC and login
 * state through UCController, LoginController and AutenticacaoController, and opens either the
 * client menu on a UC or the start screen. DeslogaAplicacao wipes the per-UC logins and goes back
 * through IniciaAplicativo.
 */
using Seldavio.E2.Comercial.AV.Mobile.Infra.Interfaces;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Mappers;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.IoC;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Infra;
using Plugin.Toasts;
using System;
using System.Threading;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.Controller
{
    public class ApplicationController
    {

        /// <summary>
        /// Builds a new pt-BR culture on each call and sets its separators and date patterns
        /// explicitly, so number and date text does not depend on the platform's culture data. With
        /// it, 1234.5 formatted as "N2" gives "1.234,50", and short dates print day first as
        /// dd/MM/yyyy.
        /// </summary>
        public System.Globalization.CultureInfo GetPtBrCultureInfo()
        {
            System.Globalization.CultureInfo ptBrCi = new System.Globalization.CultureInfo("pt-BR");
            ptBrCi.NumberFormat.NumberDecimalSeparator = ",";
            ptBrCi.NumberFormat.NumberGroupSeparator = ".";

            ptBrCi.NumberFormat.CurrencyDecimalSeparator = ",";
            ptBrCi.NumberFormat.CurrencyGroupSeparator = ".";
            ptBrCi.NumberFormat.CurrencySymbol = "R$";

            ptBrCi.DateTimeFormat.DateSeparator = "/";
            ptBrCi.DateTimeFormat.FullDateTimePattern = "dd/MM/yyyy HH:mm:ss";
            ptBrCi.DateTimeFormat.ShortDatePattern = "dd/MM/yyyy";
            ptBrCi.DateTimeFormat.YearMonthPattern = "MM/yyyy";
            ptBrCi.DateTimeFormat.MonthDayPattern = "dd/MM";

            return ptBrCi;
        }

        public void IniciarInfraAplicacao()
        {
            // The culture change is posted to the main thread instead of being applied here, and
            // an exception thrown inside this lambda is not caught by any of the try blocks below.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // SETA A CULTURA NA THREAD PRINCIPAL
                    Thread.CurrentThread.CurrentCulture = GetPtBrCultureInfo();
                    // The UI culture is set to the same object, so resource lookup and formatting
                    // use the same pt-BR settings.
                    Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
                }
                catch (Exception ex)
                {
                    throw new Exception("Erro ao setar dados para pt-BR.\n" + ex.Message);
                }
            });

            //CARREGA ARQUIVOS E DIRETÓRIOS LOCAIS

            try
            {
                // Each step below wraps a failure in a new Exception whose text is a step label, a
                // newline and the inner message. The first failure ends the method, so the later
                // steps are skipped.
                InitLocalFiles();
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao iniciar arquivos.\n" + ex.Message);
            }

            //INICIANDO BANCO

            try
            {
                var conexao = new ConexaoBanco();
                // The true argument is sqlite-net's storeDateTimeAsTicks flag, so DateTime values
                // are stored as ticks. The result of CriarBanco is kept in the static
                // ConexaoBase.Conexao, where other code can share it.
                ConexaoBase.Conexao = conexao.CriarBanco(new SQLite.SQLiteConnection(conexao.StringConexao, true));

            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao iniciar banco de dados.\n" + ex.Message);
            }

            //INICIANDO CAMADAS

            try
            {
                IOC.Iniciar();
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao iniciar IOC.\n" + ex.Message);
            }

            // INICIANDO PLUGIN DE TOAST
            try
            {
                // Registers the toast plugin implementation with the Xamarin.Forms
                // DependencyService, so later DependencyService lookups can resolve it.
                DependencyService.Register<ToastNotificatorImplementation>();
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao Toast plugin.\n" + ex.Message);
            }

            //INICIAR MAPPERS

            try
            {
                // Mappings must be registered before any AutoMapper.Mapper.Map call, such as the
                // ones in AutenticacaoController.ExecutaAutenticacao.
                AutoMapperConfig.RegisterMappings();
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao iniciar Mappers.\n" + ex.Message);
            }
        }

        /// <summary>
        /// Picks the first screen. An explicit codigoUcAbrir wins over the last logged UC, and
        /// either one is used only while the logged-in flag is "S". Otherwise every stored UC login
        /// is removed and the start screen opens. For example, codigoUcAbrir = 5 with the flag "N"
        /// fails both tests, so all logins are cleared. Any exception goes to MsgCloseApp instead
        /// of reaching the caller.
        /// </summary>
        public void IniciaAplicativo(int? codigoUcAbrir = null)
        {
            // 1º SE TEM LOGIN CADASTRADO LOGA COM A ULTIMA UC
            var ucController = new UCController();
            var loginController = new LoginController();
            try
            {
                var acesso = new AutenticacaoController();
                var codigoUcUltima = ucController.BuscaUltimaUCLogada();
                if (codigoUcAbrir != null && acesso.IsUsuarioLogado())
                {
                    var ucInformation = ucController.BuscaDadosUCLogins(codigoUcAbrir.Value);
                    // If the local record, its login or its UC is missing, the login for this code
                    // and the last-UC marker are removed and the start screen is shown.
                    if (ucInformation == null || ucInformation.Login == null || ucInformation.Uc == null)
                    {
                        loginController.RemoverLoginUC(codigoUcAbrir.Value);
                        ucController.RemoverUltimaUCLogada();
                        App.currentApp.ShowTelaInicial();
                        return;
                    }
                    // Writes the logged-in flag again as "S" and opens the client menu before
                    // SelecionarUC is called on App.MainPageView.
                    new ParameterHandler().WriteParameter(AutenticacaoController.PARAMETER_KEY_USU_LOGADO, "S");
                    App.currentApp.ShowEhClienteMenuPage();
                    App.MainPageView.SelecionarUC(codigoUcAbrir.Value, true);
                }
                else if (codigoUcUltima != null && acesso.IsUsuarioLogado())
                {
                    var ucInformation = ucController.BuscaDadosUCLogins(codigoUcUltima.Value);
                    if (ucInformation == null || ucInformation.Login == null || ucInformation.Uc == null)
                    {
                        loginController.RemoverLoginUC(codigoUcUltima.Value);
                        ucController.RemoverUltimaUCLogada();
                        App.currentApp.ShowTelaInicial();
                        return;
                    }
                    // Same steps as the branch above, but for the UC code returned by
                    // BuscaUltimaUCLogada.
                    new ParameterHandler().WriteParameter(AutenticacaoController.PARAMETER_KEY_USU_LOGADO, "S");
                    App.currentApp.ShowEhClienteMenuPage();
                    App.MainPageView.SelecionarUC(codigoUcUltima.Value, true);
                }
                else
                {
                    // INICIO DA APLICACAO, REMOVE OS LOGINS DAS UCS
                    var ucLista = ucController.RecuperarUCs();
                    // Only the logins are removed; the UC records returned by RecuperarUCs stay in
                    // place.
                    foreach (var uc in ucLista)
                    {
                        loginController.RemoverLoginUC(uc.CodigoUc);
                    }

                    App.currentApp.ShowTelaInicial();
                }
            }
            catch (Exception ex)
            {
                App.currentApp.MsgCloseApp(ex);
            }
        }

        /// <summary>
        /// Removes every UC's login and the last-UC marker, then runs IniciaAplicativo with no UC
        /// to open, so its route depends on what BuscaUltimaUCLogada returns after the marker was
        /// cleared. Errors here are reported through MsgCloseApp.
        /// </summary>
        public void DeslogaAplicacao()
        {
            try
            {
                var ucController = new UCController();
                var loginController = new LoginController();
                var ucLista = ucController.RecuperarUCs();
                foreach (var uc in ucLista)
                {
                    loginController.RemoverLoginUC(uc.CodigoUc);
                }

                ucController.RemoverUltimaUCLogada();

                IniciaAplicativo();
            }
            catch (Exception ex)
            {
                App.currentApp.MsgCloseApp(ex);
            }
        }

        #region [ PRIVATE METHODS ]
        /// <summary>
        /// Fills VariaveisAmbiente.AppPersonalDir and AppDocumentsDir, each ending in the directory
        /// separator so file names can be appended directly. For example, "/x/files" becomes
        /// "/x/files/", and a path that already ends in "/" is left unchanged. It then copies the
        /// privacy-policy PDF into local storage.
        /// </summary>
        private void InitLocalFiles()
        {
            try
            {
                string docFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                if (!docFolder.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                {
                    docFolder += System.IO.Path.DirectorySeparatorChar;
                }

                VariaveisAmbiente.AppPersonalDir = docFolder;

                // AppDocumentsDir comes from the Android application context's external files
                // directory, while AppPersonalDir comes from the .NET personal folder.
                docFolder = Android.App.Application.Context.GetExternalFilesDir("").AbsolutePath;
                if (!docFolder.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                {
                    docFolder += System.IO.Path.DirectorySeparatorChar;
                }

                VariaveisAmbiente.AppDocumentsDir = docFolder;


                ICopyFileHelper copyFileHelper = DependencyService.Get<ICopyFileHelper>();
                docFolder = copyFileHelper.GetPersonalFolder();
                //COPIA O ARQUIVO PARA A PASTA DO USUARIO
                if (Device.OS == TargetPlatform.Android)
                {
                    copyFileHelper.CopyFromAssets(VariaveisAmbiente.AppPersonalDir, "PoliticaPrivacidade.pdf");
                }
                else
                {
                    copyFileHelper.CopyFromResources(docFolder, "PoliticaPrivacidade", "pdf", "DocsAV");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

    }
}
