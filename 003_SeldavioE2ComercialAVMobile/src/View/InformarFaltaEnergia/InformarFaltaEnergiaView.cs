/*
 * A Xamarin.Forms page for reporting a power outage. The constructor runs initComponent to create
 * the controls, then initLayout to place them inside scrollContent, then buscaDadosUcLogada to
 * fill the city and neighbourhood pickers and, when the cliente flag is set, prefill contact
 * fields from the logged unit. Only then does it set scrollContent as the page content. Picking a
 * city reloads its neighbourhoods. Pressing send checks the fields one at a time, and
 * enviarSolicitacao then gets a protocol, builds a Solicitacoes record, submits it and pops the
 * page on success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Seldavio.E2.Comercial.AV.Mobile.Controller;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseButton;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseContentPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseEditor;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseEntry;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseScrollView;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseSearchField;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTitle;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Model;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.View.InformarFaltaEnergia
{
    public class InformarFaltaEnergiaView : UseContentPage
    {
        UseSearchField<Regiao> searchFieldRegiao;
        UseSearchField<Bairros> searchFieldBairro;
        UseEntry entryRequerente;
        UseEntry entryEndereco;
        UseEntry entryTelefoneDDD;
        UseEntry entryTelefoneNum;
        UseEntry entryCelularDDD;
        UseEntry entryCelularNum;
        UseEntry entryEmail;
        UseEditor editorObs;
        UseLabel lbCasoEmergencia;
        UseLabel lbTelefoneEmergencia;
        UseButton btnEnviar;
        UseScrollView scrollContent;

        /// <summary>
        /// Set once in the constructor. It chooses the title type and whether buscaDadosUcLogada
        /// prefills the form from the logged unit.
        /// </summary>
        bool cliente;

        /// <summary>
        /// Loaded once. listaDeBairros is replaced on every city change, so it holds only the
        /// neighbourhoods of the latest requested region.
        /// </summary>
        List<Regiao> listaDeRegioes;
        List<Bairros> listaDeBairros;

        /// <summary>
        /// The order of the calls matters: initComponent must run first, because initLayout and
        /// buscaDadosUcLogada use the fields it creates and would hit null references otherwise.
        /// The base gets TipoTitulo.Personalizado, which SetTipoTitle then replaces at once.
        /// </summary>
        public InformarFaltaEnergiaView(bool _cliente = true) : base(TipoTitulo.Personalizado)
        {
            cliente = _cliente;

            // The page itself adds no padding; spacing comes from the ThemeStyle styles on the
            // inner stacks.
            Padding = 0;

            if (_cliente)
            {
                SetTipoTitle(TipoTitulo.ApelidoUC);
            }
            else
            {
                SetTipoTitle(TipoTitulo.NomeCoop);
            }

            initComponent();
            initLayout();

            buscaDadosUcLogada();

            this.Content = scrollContent;
        }

        /// <summary>
        /// The neighbourhood list is requested for the first region in the order the controller
        /// returned, while the selected city is the one with the lowest CodigoRegiao. The two agree
        /// only when that region is listed first.
        /// </summary>
        void buscaDadosUcLogada()
        {
            listaDeRegioes = new RegiaoController().RecuperarRegioes(null);

            // With no region, region 0 is asked for, which has no neighbourhoods, and the Count
            // checks below leave both fields empty.
            listaDeBairros = new BairroController().RecuperarBairros(listaDeRegioes.FirstOrDefault()?.CodigoRegiao ?? 0, null);

            searchFieldRegiao.ItemsSource = listaDeRegioes;
            if (listaDeRegioes.Count > 0)
            {
                // Example: regions with codes 5, 2 and 9 select the region with code 2.
                searchFieldRegiao.SelectedItem = listaDeRegioes.OrderBy(o => o.CodigoRegiao).FirstOrDefault();
            }

            searchFieldBairro.ItemsSource = listaDeBairros;
            if (listaDeBairros.Count > 0)
            {
                searchFieldBairro.SelectedItem = listaDeBairros.OrderBy(x => x.CodigoBairro).FirstOrDefault();
            }

            if (cliente)
            {
                // Dereferences VariaveisAmbiente.UCLogada with no null check, so building the page
                // with cliente true requires a logged unit.
                var model = new UCController().BuscaDadosUC(VariaveisAmbiente.UCLogada.Uc.CodigoUc);
                entryRequerente.Text = model.Nome;
                entryEmail.Text = model.Email?.Trim();
                entryEndereco.Text = model.Endereco;
                // The stored phone is split into area code and number here; enviarSolicitacao
                // joins the two fields back by plain concatenation.
                entryTelefoneDDD.Text = Utils.GetDDD(model.Fone);
                entryTelefoneNum.Text = Utils.GetFone(model.Fone);
                entryCelularDDD.Text = Utils.GetDDD(model.FoneCelular);
                entryCelularNum.Text = Utils.GetFone(model.FoneCelular);

                // First throws InvalidOperationException when nothing matches. The unit's region
                // must therefore be among the loaded regions, and its neighbourhood among the
                // current listaDeBairros.
                searchFieldRegiao.SelectedItem = listaDeRegioes.Where(o => o.CodigoRegiao == model.CodigoRegiao).First();
                searchFieldBairro.SelectedItem = listaDeBairros.Where(o => o.CodigoRegiao == model.CodigoRegiao && o.CodigoBairro == model.CodigoBairro).First();
            }
        }

        void initComponent()
        {
            // DisplayMember names the Regiao property shown in the picker, and TituloConsulta
            // labels the search as cities.
            searchFieldRegiao = new UseSearchField<Regiao>()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                DisplayMember = "Descricao",
                TituloConsulta = "cidades"
            };
            // Only the city field has a change handler, because the neighbourhood list depends on
            // it. Choosing a neighbourhood triggers nothing else.
            searchFieldRegiao.SelectedItemChange += searchFieldRegiao_SelectedItemChange;

            searchFieldBairro = new UseSearchField<Bairros>()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                DisplayMember = "Descricao",
                TituloConsulta = "bairros"
            };

            entryRequerente = new UseEntry()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                Placeholder = "Requerente",
                MaxLength = 60,
            };

            // Uses a theme style instead of explicit layout options. TipoCampo.Email sets the
            // field kind; the format is checked separately on send.
            entryEmail = new UseEntry()
            {
                Style = ThemeStyle.StackPadraoExpandFill,
                TipoCampo = TipoCampo.Email,
                Placeholder = "E-mail"
            };

            entryEndereco = new UseEntry()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                Placeholder = "Endereço",
                MaxLength = 100
            };

            // The area-code entries keep a fixed 60-unit width with Fill, while the number entries
            // use FillAndExpand and take the rest of their row.
            entryTelefoneDDD = new UseEntry()
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                WidthRequest = 60D,
                TipoCampo = TipoCampo.DDD,
                Placeholder = "DDD"
            };

            entryTelefoneNum = new UseEntry()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                TipoCampo = TipoCampo.Telefone,
                Placeholder = "Telefone"
            };

            entryCelularDDD = new UseEntry()
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                WidthRequest = 60D,
                TipoCampo = TipoCampo.DDD,
                Placeholder = "DDD"
            };

            entryCelularNum = new UseEntry()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                TipoCampo = TipoCampo.Telefone,
                Placeholder = "Celular"
            };

            editorObs = new UseEditor()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                HeightRequest = 110,
                PlaceHolder = "Observação",
                MaxLength = 255
            };

            lbCasoEmergencia = new UseLabel()
            {
                Style = ThemeStyle.lbPadrao,
                Text = "Em caso de emergência, entre em contato pelo telefone: "
            };

            lbTelefoneEmergencia = new UseLabel()
            {
                Style = ThemeStyle.lbPadrao,
                TextColor = VariaveisTheme.CorTheme,
                Text = VariaveisTheme.Empresa.TelEmergencia
            };
            // Tapping the emergency number dials it through lbTelefoneEmergencia_Clicked.
            lbTelefoneEmergencia.Clicked += lbTelefoneEmergencia_Clicked;

            btnEnviar = new UseButton()
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                WidthRequest = 80,
                Text = "Enviar",
            };
            btnEnviar.Clicked += btnEnviar_Clicked;

            // The chain moves focus in form order, from requester to observation. The city and
            // neighbourhood pickers are not part of it.
            entryRequerente.NextComponent = entryEmail;
            entryEmail.NextComponent = entryEndereco;
            entryEndereco.NextComponent = entryTelefoneDDD;
            entryTelefoneDDD.NextComponent = entryTelefoneNum;
            entryTelefoneNum.NextComponent = entryCelularDDD;
            entryCelularDDD.NextComponent = entryCelularNum;
            entryCelularNum.NextComponent = editorObs;
        }

        /// <summary>
        /// Casts the selection to Regiao and reads it with no null check, so a null selection would
        /// throw here. The new list's lowest CodigoBairro becomes the selection, or null when the
        /// region has no neighbourhoods.
        /// </summary>
        void searchFieldRegiao_SelectedItemChange(object sender, EventArgs e)
        {
            int codigoRegiao = (searchFieldRegiao.SelectedItem as Regiao).CodigoRegiao;

            listaDeBairros = new BairroController().RecuperarBairros(codigoRegiao, null);

            searchFieldBairro.ItemsSource = listaDeBairros;

            searchFieldBairro.SelectedItem = listaDeBairros.OrderBy(x => x.CodigoBairro).FirstOrDefault();
        }

        /// <summary>
        /// Reads the company's emergency number at tap time, the same value the label displays.
        /// </summary>
        void lbTelefoneEmergencia_Clicked(object sender, EventArgs e)
        {
            new Utils().DiscarNumeroTelefone(VariaveisTheme.Empresa.TelEmergencia);
        }

        /// <summary>
        /// Builds the visual tree only. scrollContent is assigned here and used as the page content
        /// by the constructor.
        /// </summary>
        void initLayout()
        {
            var _stackContent = new StackLayout()
            {
                Style = ThemeStyle.StackContentPadding,
                Children =
                {
                    new StackLayout()
                    {
                        // Emergency notice at the top, with zero spacing so the text and the
                        // number sit together.
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.Start,
                        Orientation = StackOrientation.Vertical,
                        Padding = new Thickness(0, 0, 0, 5),
                        Spacing = 0,
                        Children = { lbCasoEmergencia, lbTelefoneEmergencia }
                    },
                    searchFieldRegiao,
                    searchFieldBairro,
                    entryRequerente,entryEmail,entryEndereco,
                    new StackLayout()
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.Fill,
                        Orientation=StackOrientation.Horizontal,
                        Children = { entryTelefoneDDD,entryTelefoneNum }
                    },
                    new StackLayout()
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.Fill,
                        Orientation=StackOrientation.Horizontal,
                        Children = { entryCelularDDD,entryCelularNum }
                    },
                    editorObs,btnEnviar
                }
            };

            // Wraps the title and the form so the whole page scrolls when the fields do not fit on
            // screen.
            scrollContent = new UseScrollView()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = new StackLayout()
                {
                    Style = ThemeStyle.StackContent,
                    Children =
                    {
                        new UseTitle("Informar falta de energia", false),
                        _stackContent
                    }
                }
            };
        }

        /// <summary>
        /// Checks run in a fixed order: requester, address, e-mail present, e-mail format,
        /// observation, city, neighbourhood. Only the first failure is shown. For example, a blank
        /// requester and a blank e-mail yield only the requester message. Phone fields are not
        /// checked, and IsNullOrEmpty lets whitespace-only text pass.
        /// </summary>
        void btnEnviar_Clicked(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(entryRequerente.Text))
            {
                UseMsgAlert("O campo requerente é obrigatório.");
                return;
            }

            if (string.IsNullOrEmpty(entryEndereco.Text))
            {
                UseMsgAlert("O campo endereço é obrigatório.");
                return;
            }

            if (string.IsNullOrEmpty(entryEmail.Text))
            {
                UseMsgAlert("O campo e-mail é obrigatório.");
                return;
            }

            if (!new ValidacoesUtil().ValidarEmail(entryEmail.Text))
            {
                UseMsgAlert("E-mail informado não é valido.");
                return;
            }

            if (string.IsNullOrEmpty(editorObs.Text))
            {
                UseMsgAlert("O campo observação é obrigatório.");
                return;
            }

            if (searchFieldRegiao.SelectedItem == null)
            {
                UseMsgAlert("Nenhuma cidade selecionada.");
                return;
            }

            if (searchFieldBairro.SelectedItem == null)
            {
                UseMsgAlert("Nenhum bairro selecionado.");
                return;
            }

            enviarSolicitacao();
        }

        /// <summary>
        /// async void, so every exception must be caught inside. The loading indicator appears
        /// before the protocol request. HideLoading in finally covers errors and a false result; on
        /// success it is also called earlier so the spinner does not sit over the confirmation
        /// alert.
        /// </summary>
        async void enviarSolicitacao()
        {
            try
            {
                AlertUtils.ShowLoading("Enviando solicitação");

                // The returned protocol's Id is stored as CodigoAtendWeb on the request.
                var protocolo = await new ProtocoloController().GetProtocolo(false);

                // CodigoUc and CodigoLogin start null and are filled below only when a unit is
                // logged in.
                var solicitacao = new Solicitacoes()
                {
                    Tipo = TipoSolicitacoes.FaltaDeEnergia,
                    CodigoRegiao = (searchFieldRegiao.SelectedItem as Regiao).CodigoRegiao,
                    CodigoBairro = (searchFieldBairro.SelectedItem as Bairros).CodigoBairro,
                    CodigoUc = null,
                    CodigoLogin = null,
                    CodigoAtendWeb = protocolo.Id,
                    Requerente = entryRequerente.Text,
                    Endereco = entryEndereco.Text,
                    Email = entryEmail.Text,
                    Fone = entryTelefoneDDD.Text + entryTelefoneNum.Text,
                    Celular = entryCelularDDD.Text + entryCelularNum.Text,
                    Descricao = editorObs.Text
                };

                // Depends on UCLogada being set, not on the cliente flag, so a non-client page
                // still links the request to a logged unit when one exists.
                if (VariaveisAmbiente.UCLogada != null)
                {
                    solicitacao.CodigoUc = VariaveisAmbiente.UCLogada.Uc.CodigoUc;
                    solicitacao.CodigoLogin = VariaveisAmbiente.UCLogada.Login.CodigoLogin;
                }

                // When FazerSolicitacao returns false, no message is shown and the page stays open
                // with the data entered; finally still hides the loading indicator.
                if (await new SolicitacoesController().FazerSolicitacao(solicitacao))
                {
                    AlertUtils.HideLoading();

                    await UseMsgAlertAsync("Solicitação enviada com sucesso.");
                    // Awaiting the alert first means the page closes only after the user dismisses
                    // the success message.
                    await Navigation.PopAsync();
                }
            }
            catch (Exception ex)
            {
                // Failures from the protocol request, the submission or the navigation all end
                // here and are shown through UseMsgError.
                UseMsgError(ex);
            }
            finally
            {
                AlertUtils.HideLoading();
            }
        }
    }
}
