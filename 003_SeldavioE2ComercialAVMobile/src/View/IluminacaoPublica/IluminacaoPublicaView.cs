/*
 * Builds a Xamarin.Forms page for requesting a public-lighting repair, with Regiao and Bairros
 * pickers, contact entries, a description editor and a send button. The constructor creates the
 * controls, lays them out, loads the Regiao list with a first Bairros list, and, in cliente mode,
 * pre-fills the contact fields from the logged UC. Picking another city reloads the Bairros list.
 * Pressing send runs field checks in a fixed order. It then fetches a protocol, builds a
 * Solicitacoes record, submits it, and closes the page when the submit returns true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Seldavio.E2.Comercial.AV.Mobile.Controller;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseButton;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseContentPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseEditor;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseEntry;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseScrollView;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseSearchField;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTitle;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.View.IluminacaoPublica
{
    /// <summary>
    /// Page fields are created in initComponent and used by every later step, so they are null
    /// until that method has run.
    /// </summary>
    public class IluminacaoPublicaView : UseContentPage
    {
        private UseSearchField<Regiao> searchFieldCidade;
        private UseSearchField<Bairros> searchFieldBairro;
        private UseEntry entryRequerente;
        private UseEntry entryEmail;
        private UseEntry entryEndereco;
        private UseEntry entryTelefoneDDD;
        private UseEntry entryTelefoneNum;
        private UseEntry entryCelularDDD;
        private UseEntry entryCelularNum;

        private UseEditor editorObs;
        private UseButton btnEnviar;
        private UseScrollView scrollContent;

        /// <summary>
        /// Set once from the constructor argument; it picks the title style and whether the form is
        /// pre-filled from the logged UC.
        /// </summary>
        private bool cliente;

        private List<Regiao> listaDeRegioes;
        private List<Bairros> listaDeBairros;

        /// <summary>
        /// The base page is built with a personalised title, which is then replaced according to
        /// cliente.
        /// </summary>
        public IluminacaoPublicaView(bool _cliente = true)
            : base(TipoTitulo.Personalizado)
        {
            this.cliente = _cliente;
            this.Padding = 0.0;
            
            if (cliente)
            {
                SetTipoTitle(TipoTitulo.ApelidoUC);
            }
            else
            {
                SetTipoTitle(TipoTitulo.NomeCoop);
            }
            
            // The order matters: initLayout nests the controls made by initComponent, and
            // BuscaDadosUcLogada writes into those same controls. Content is assigned last, once
            // the tree is complete.
            initComponent();
            initLayout();
            BuscaDadosUcLogada();
            this.Content = scrollContent;
        }
        /// <summary>
        /// Fills both pickers and, in cliente mode, the contact entries; this is the only place
        /// they get initial values.
        /// </summary>
        private void BuscaDadosUcLogada()
        {
            listaDeRegioes = new RegiaoController().RecuperarRegioes(null);
            // FirstOrDefault here is taken in list order; an empty region list asks for region 0,
            // which has no neighbourhoods. The selected city below is the lowest CodigoRegiao,
            // which may not be this first element, so the initial neighbourhood list can belong
            // to a different city than the one shown.
            listaDeBairros = new BairroController().RecuperarBairros(listaDeRegioes.FirstOrDefault()?.CodigoRegiao ?? 0, null);

            searchFieldCidade.ItemsSource = listaDeRegioes;
            // When the list is empty no city is selected, and btnEnviar_Clicked later reports that
            // with an alert.
            if(listaDeRegioes.Count > 0)
                searchFieldCidade.SelectedItem = listaDeRegioes.OrderBy(o => o.CodigoRegiao).FirstOrDefault();

            searchFieldBairro.ItemsSource = listaDeBairros;
            // Likewise selects the lowest CodigoBairro, and leaves the Bairros picker unselected
            // when the list is empty.
            if(listaDeBairros.Count > 0)
                searchFieldBairro.SelectedItem = listaDeBairros.OrderBy(x => x.CodigoBairro).FirstOrDefault();

            // Pre-filling happens only when the page was opened in cliente mode; otherwise all
            // contact entries start blank.
            if (cliente)
            {
                Model.UcModel dadosUc = new UCController().BuscaDadosUC(VariaveisAmbiente.UCLogada.Uc.CodigoUc);
                entryRequerente.Text = dadosUc.Nome;
                // Only the e-mail is trimmed; the other values are copied as returned.
                entryEmail.Text = dadosUc.Email?.Trim();
                entryEndereco.Text = dadosUc.Endereco;
                // Each stored number is split across two entries by Utils.GetDDD and
                // Utils.GetFone. On send, the two entries are joined back by plain concatenation.
                entryTelefoneDDD.Text = Utils.GetDDD(dadosUc.Fone);
                entryTelefoneNum.Text = Utils.GetFone(dadosUc.Fone);
                entryCelularDDD.Text = Utils.GetDDD(dadosUc.FoneCelular);
                entryCelularNum.Text = Utils.GetFone(dadosUc.FoneCelular);
            }
        }

        /// <summary>
        /// Creates each control, sets its limits and input types, wires the two event handlers and
        /// sets the keyboard focus chain.
        /// </summary>
        private void initComponent()
        {
            searchFieldCidade = new UseSearchField<Regiao>
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                DisplayMember = "Descricao"
            };
            // Every change of city runs the handler below, which replaces the Bairros list.
            searchFieldCidade.SelectedItemChange += searchFieldCidade_SelectedItemChange;

            searchFieldBairro = new UseSearchField<Bairros>
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                DisplayMember = "Descricao"
            };

            entryRequerente = new UseEntry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                Placeholder = "Requerente",
                MaxLength = 60
            };

            // Takes its layout from a theme style instead of explicit options and uses the Email
            // field type.
            entryEmail = new UseEntry
            {
                Style = ThemeStyle.StackPadraoExpandFill,
                TipoCampo = TipoCampo.Email,
                Placeholder = "E-mail"
            };

            entryEndereco = new UseEntry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                Placeholder = "Endereço",
                MaxLength = 100
            };

            // The DDD entries have a fixed width of 60 so that the number entry beside them takes
            // the rest of the row.
            entryTelefoneDDD = new UseEntry
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                WidthRequest = 60,
                TipoCampo = TipoCampo.DDD,
                Placeholder = "DDD"
            };

            entryTelefoneNum = new UseEntry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                TipoCampo = TipoCampo.Telefone,
                Placeholder = "Telefone"
            };

            entryCelularDDD = new UseEntry
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                WidthRequest = 60,
                TipoCampo = TipoCampo.DDD,
                Placeholder = "DDD"
            };

            entryCelularNum = new UseEntry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                TipoCampo = TipoCampo.Telefone,
                Placeholder = "Celular"
            };

            editorObs = new UseEditor
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                HeightRequest = 110,
                PlaceHolder = "Descrição",
                MaxLength = 255
            };

            btnEnviar = new UseButton
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                WidthRequest = 80,
                Text = "Enviar"
            };
            btnEnviar.Clicked += btnEnviar_Clicked;

            // Focus moves Requerente → Email → Endereco → TelefoneDDD → TelefoneNum → CelularDDD →
            // CelularNum → editorObs. The pickers and the button are not part of this chain.
            entryRequerente.NextComponent = entryEmail;
            entryEmail.NextComponent = entryEndereco;
            entryEndereco.NextComponent = entryTelefoneDDD;
            entryTelefoneDDD.NextComponent = entryTelefoneNum;
            entryTelefoneNum.NextComponent = entryCelularDDD;
            entryCelularDDD.NextComponent = entryCelularNum;
            entryCelularNum.NextComponent = editorObs;
        }

        /// <summary>
        /// Reloads Bairros for the chosen Regiao and selects the lowest CodigoBairro. An empty
        /// result leaves SelectedItem null, which the send check reports.
        /// </summary>
        public void searchFieldCidade_SelectedItemChange(object sender, EventArgs e)
        {
            int codigoCidade = (searchFieldCidade.SelectedItem as Regiao).CodigoRegiao;
            listaDeBairros = new BairroController().RecuperarBairros(codigoCidade, null);

            searchFieldBairro.ItemsSource = listaDeBairros;
            searchFieldBairro.SelectedItem = listaDeBairros.OrderBy(x => x.CodigoBairro).FirstOrDefault();
        }

        /// <summary>
        /// Wraps everything in one scroll view. The title comes first, then a padded stack with the
        /// pickers, the entries and two horizontal rows pairing each DDD with its number, then the
        /// editor and the button.
        /// </summary>
        private void initLayout()
        {
            scrollContent = new UseScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = new StackLayout
                {
                    Style = ThemeStyle.StackContent,
                    Padding = new Thickness(0, 0, 0, 15),
                    Children =
                    {
                        new UseTitle("Reparo na iluminação pública", false),
                        new StackLayout
                        {
                            Style = ThemeStyle.StackContentPadding,
                            Children =
                            {
                                searchFieldCidade,
                                searchFieldBairro,

                                entryRequerente,
                                entryEmail,
                                entryEndereco,
                                new StackLayout
                                {
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    VerticalOptions = LayoutOptions.Fill,
                                    Orientation = StackOrientation.Horizontal,
                                    Children =
                                    {
                                        entryTelefoneDDD,
                                        entryTelefoneNum,
                                    }
                                },
                                new StackLayout
                                {
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    VerticalOptions = LayoutOptions.Fill,
                                    Orientation = StackOrientation.Horizontal,
                                    Children =
                                    {
                                        entryCelularDDD,
                                        entryCelularNum,
                                    }
                                },
                                editorObs,

                                btnEnviar
                            }
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, so only one alert appears.
        /// For example, with both Requerente and E-mail blank, only the Requerente message is
        /// shown. The phone entries are not checked.
        /// </summary>
        private void btnEnviar_Clicked(object sender, EventArgs e)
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

            // The format check runs only after the emptiness check has passed, so a blank e-mail
            // never reaches ValidarEmail.
            if (!new ValidacoesUtil().ValidarEmail(entryEmail.Text))
            {
                UseMsgAlert("E-mail informado não é valido.");
                return;
            }

            if (string.IsNullOrEmpty(editorObs.Text))
            {
                UseMsgAlert("O campo descrição é obrigatório.");
                return;
            }

            // Cities and Bairros are checked last, after all the text fields.
            if (searchFieldCidade.SelectedItem == null)
            {
                UseMsgAlert("Nenhuma cidade informada.");
                return;
            }

            if (searchFieldBairro.SelectedItem == null)
            {
                UseMsgAlert("Nenhum bairro informado.");
                return;
            }

            // Started without awaiting, since the method is async void; its own try/catch reports
            // any failure.
            enviarSolicitacao();
        }

        /// <summary>
        /// Shows a loading indicator, fetches a protocol, builds and submits the request, and
        /// reports errors through UseMsgError.
        /// </summary>
        private async void enviarSolicitacao()
        {
            try 
            {
                // The finally block hides this indicator on every path, including errors and a
                // false result.
                AlertUtils.ShowLoading("Enviando solicitação");

                // The protocol is fetched before the record is built because its Id becomes
                // CodigoAtendWeb.
                Model.AtendWebDTO atendWebDTO = await new ProtocoloController().GetProtocolo(false);
                Model.Solicitacoes solicitacao = new Model.Solicitacoes
                {
                    Tipo = TipoSolicitacoes.ReparoIluminacaoPublica,
                    CodigoRegiao = (searchFieldCidade.SelectedItem as Regiao).CodigoRegiao,
                    CodigoBairro = (searchFieldBairro.SelectedItem as Bairros).CodigoBairro,
                    CodigoUc = null,
                    CodigoLogin = null,
                    CodigoAtendWeb = atendWebDTO.Id,
                    Requerente = entryRequerente.Text,
                    Endereco = entryEndereco.Text,
                    Email = entryEmail.Text,
                    Fone = entryTelefoneDDD.Text + entryTelefoneNum.Text,
                    Celular = entryCelularDDD.Text + entryCelularNum.Text,
                    Descricao = editorObs.Text
                };
                // The codes are set whenever a UC is logged in, whatever the cliente flag; without
                // one they stay null.
                if (VariaveisAmbiente.UCLogada != null)
                {
                    solicitacao.CodigoUc = VariaveisAmbiente.UCLogada.Uc.CodigoUc;
                    solicitacao.CodigoLogin = VariaveisAmbiente.UCLogada.Login.CodigoLogin;
                }

                var solicitacaoRetorno = await new SolicitacoesController().FazerSolicitacao(solicitacao);
                // On true the user sees the success message and the page is popped. On false
                // nothing is shown beyond the loading indicator being hidden.
                if (solicitacaoRetorno)
                {
                    UseMsgAlert("Solicitação enviada com sucesso.");
                    await Navigation.PopAsync();
                }
                
            }
            catch (Exception ex)
            {
                // Any exception from the protocol fetch, the casts or the submit ends up here, and
                // the page stays open.
                UseMsgError(ex);
            }
            finally
            {
                AlertUtils.HideLoading();
            }
        }
    }
}
