/*
 * Shows a form where the logged-in consumer unit submits its monthly meter reading (kWh, plus
 * kVArh when the unit has reactive reading) with a contact phone. The constructor loads the unit's
 * data, builds the controls in initComponent and then lays them out, in that order, because the
 * phone fields are prefilled from the loaded model. Tapping the button runs btnSalvar_Clicked,
 * which validates and then calls informaAutoLeitura. informaAutoLeitura builds an AutoLeitura
 * record from the fields and global session values (VariaveisAmbiente), sends it through
 * UCController and closes the page on success.
 */
using System;

using Xamarin.Forms;

using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseEntry;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseButton;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTitle;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseContentPage;

using Seldavio.E2.Comercial.AV.Mobile.Model;
using Seldavio.E2.Comercial.AV.Mobile.Controller;
using Seldavio.E2.Comercial.AV.Mobile.View.UC;

namespace Seldavio.E2.Comercial.AV.Mobile.View.UC
{
    public class AutoLeituraView : UseContentPage
    {
        #region Components
        UseLabel lbTitulo;
        UseEntry entryLeituraKwh, entryLeituraKvarh;
        UseEntry entryTelefoneDDD, entryTelefone;
        UseButton btnSalvar;
        #endregion Components

        #region Attributes
        /// <summary>
        /// Unit data loaded in buscaDadosUC; it is the page's BindingContext and the source of the
        /// prefilled phone.
        /// </summary>
        UcModel model;
        #endregion Attributes

        /// <summary>
        /// buscaDadosUC must run before initComponent, which reads model.Fone. initComponent must
        /// run before Content is built, or the layout would hold null fields.
        /// </summary>
        public AutoLeituraView() : base(TipoTitulo.ApelidoUC)
        {
            this.Padding = 0;
            this.buscaDadosUC();
            this.BindingContext = model;
            this.initComponent();

            // Layout top to bottom: title, intro label, the two reading entries, a phone caption,
            // DDD and number side by side, then the send button.
            this.Content = new ScrollView()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Content = new StackLayout()
                {
                    Style = ThemeStyle.StackContent,
                    Children =
                    {
                        new UseTitle("Auto leitura", false),
                        new StackLayout()
                        {
                            Style = ThemeStyle.StackContentPadding,
                            Children =
                            {
                                lbTitulo,
                                new StackLayout()
                                {
                                    
                                    Padding = new Thickness(0,20,0,5),
                                    Style = ThemeStyle.StackPadraoExpandFill,
                                    Children =
                                    {
                                        entryLeituraKwh,
                                        entryLeituraKvarh,
                                        new UseLabel()
                                        {
                                            HorizontalOptions = LayoutOptions.Start,
                                            VerticalOptions = LayoutOptions.Fill,
                                            FontSize = Utils.FontSize(NamedSize.Small),
                                            Text = "Telefone para contato"
                                        },
                                        new StackLayout()
                                        {
                                            Style = ThemeStyle.StackPadraoExpandFill,
                                            Orientation = StackOrientation.Horizontal,
                                            Children =
                                            {
                                                entryTelefoneDDD,
                                                entryTelefone
                                            }
                                        }
                                    }
                                },
                                btnSalvar
                            }
                        }
                    }
                }
            };
        }

        private void buscaDadosUC()
        {
            // Needs VariaveisAmbiente.UCLogada to be set before this page is constructed.
            model = new UCController().BuscaDadosUC(VariaveisAmbiente.UCLogada.Uc.CodigoUc);
        }

        private void initComponent()
        {
            lbTitulo = new UseLabel()
            {
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Text = "Utilize esta opção para nos informar mensalmente a leitura do seu medidor.",
                FontSize = Utils.FontSize(NamedSize.Small)
            };

            // Numeric-only input; its text is later parsed with int.Parse.
            entryLeituraKwh = new UseEntry()
            {
                Style = ThemeStyle.entryStartExpand,
                Placeholder = "Leitura kWh",
                TipoCampo = TipoCampo.DefaultApenasNumero
            };

            // Shown only when the unit has reactive reading; the same flag decides whether kVArh
            // is validated and sent.
            entryLeituraKvarh = new UseEntry()
            {
                Style = ThemeStyle.entryStartExpand,
                Placeholder = "Leitura kVArh",
                TipoCampo = TipoCampo.DefaultApenasNumero,
                IsVisible = VariaveisAmbiente.DashboardInfo.UcPossuiLeituraReativa
            };

            // Model.Fone is split into area code and number here; informaAutoLeitura joins them
            // back by plain concatenation.
            entryTelefoneDDD = new UseEntry()
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                WidthRequest = 60,
                TipoCampo = TipoCampo.DDD,
                Placeholder = "DDD",
                Text = Utils.GetDDD(model.Fone)
            };

            entryTelefone = new UseEntry()
            {
                Style = ThemeStyle.entryStartExpand,
                TipoCampo = TipoCampo.Telefone,
                Placeholder = "Telefone",
                Text = Utils.GetFone(model.Fone)
            };

            btnSalvar = new UseButton()
            {
                Style = ThemeStyle.btnSalvarEnd,
                Text = "Enviar"
            };

            btnSalvar.Clicked += btnSalvar_Clicked;

            
        }

        /// <summary>
        /// Checks run in order and stop at the first failure with an alert, so nothing is sent
        /// unless all pass.
        /// </summary>
        private void btnSalvar_Clicked(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(entryLeituraKwh.Text))
            {
                UseMsgAlert("Campo leitura kWh deve ser preenchido.");
                return;
            }

            // Rejects zero or negative readings, e.g. "0" gives 0 <= 0 and shows the "maior que
            // zero" alert.
            if (string.IsNullOrEmpty(entryLeituraKwh.Text) || int.Parse(entryLeituraKwh.Text) <= 0)
            {
                UseMsgAlert("Campo leitura kWh deve ser maior que zero.");
                return;
            }

            // kVArh is required only when the unit has reactive reading; otherwise an empty field
            // is accepted and 0 is sent.
            if (string.IsNullOrEmpty(entryLeituraKvarh.Text) && VariaveisAmbiente.DashboardInfo.UcPossuiLeituraReativa)
            {
                UseMsgAlert("Campo leitura kVArh deve ser preenchido.");
                return;
            }
            this.informaAutoLeitura();
        }


        /// <summary>
        /// Builds the reading, shows a loading overlay while sending, then confirms and leaves the
        /// page. Fone joins the two fields, e.g. "12" + "3456789" gives "123456789". DataHora and
        /// AnoMes both take the current time, and kVArh is 0 when the unit has no reactive reading.
        /// </summary>
        private async void informaAutoLeitura()
        {
            AutoLeitura autoLeitura = new AutoLeitura()
            {
                Id = 0,
                Fone = entryTelefoneDDD.Text + entryTelefone.Text,
                DataHora = DateTime.Now,
                LeituraKwh = int.Parse(entryLeituraKwh.Text),
                LeituraKvarh = VariaveisAmbiente.DashboardInfo.UcPossuiLeituraReativa ? int.Parse(entryLeituraKvarh.Text) : 0,
                AnoMes = DateTime.Now,
                CodigoUc = VariaveisAmbiente.UCLogada.Uc.CodigoUc,
                CodigoAtendWeb = VariaveisAmbiente.Authorization.AtendWeb.Id,
                CodigoLogin = VariaveisAmbiente.UCLogada.Login.CodigoLogin
            };
            
            try
            {
                AlertUtils.ShowLoading("Enviando auto leitura");
                // Success steps run only on true. On false no message is shown, the page stays
                // open and only the finally block hides the overlay.
                if (await new UCController().InformarAutoLeitura(autoLeitura))
                {
                    AlertUtils.HideLoading();
                    // Awaiting the alert makes the user dismiss it before the page is popped.
                    await this.UseMsgAlertAsync("Leitura informada com sucesso!");
                    await this.Navigation.PopAsync();
                }
            }
            catch(Exception ex)
            {
                // Any exception from building or sending is shown through UseMsgError and the page
                // stays open.
                this.UseMsgError(ex);
            }
            finally
            {
                // Runs on every path, so the overlay is hidden after a false result or an
                // exception too.
                AlertUtils.HideLoading();
            }
        }
    }
}
