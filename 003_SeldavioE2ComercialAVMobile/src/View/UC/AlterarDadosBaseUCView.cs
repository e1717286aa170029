/*
 * Shows one UC's registration data and lets the user change its avatar, nickname and
 * push-notification setting, or remove the UC. The constructor loads the login record and the
 * registration model, creates controls bound to them, then arranges them in a scroll view. The
 * avatar, nickname and switch bind to the login record, which is the page's BindingContext. The
 * read-only labels bind to the model through an inner stack's own BindingContext. Edits set a
 * dirty flag, and SalvarDados persists only when it is set; it is called on a toggle, after an
 * avatar is picked, and when the page disappears unless the UC was removed.
 */
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using Seldavio.E2.Comercial.AV.Mobile.Controller;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseButton;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseContentPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseEntry;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseImage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLine;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseListView;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Converter;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Model;
using Seldavio.E2.Comercial.AV.Mobile.View.Login;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.View.UC
{
    public class AlterarDadosBaseUCView : UseContentPage, IPopupAvatarSelecao
    {
        /// <summary>
        /// Labels that display the registration fields; all except lbNumeroUC get their text
        /// through bindings rather than direct assignment.
        /// </summary>
        UseLabel lbNumeroUC;
        UseLabel lbNomeUC;
        UseLabel lbFone;
        UseLabel lbCelular;
        UseLabel lbEmail;
        UseLabel lbComplemento;
        UseLabel lbCEP;
        UseLabel lbEndereco;
        UseLabel lbBairro;
        UseLabel lbCidade;
        UseListView listViewToUpdate;
        UseImage imgAvatarUC;
        UseEntry entryApelidoUC;
        Switch switchReceber;
        ScrollView scrollViewMain;

        /// <summary>
        /// When null, the login lookup falls back to the UC currently logged in.
        /// </summary>
        int? codigoUC;
        /// <summary>
        /// Source of the editable values (avatar, nickname, push flag) and the object SalvarDados
        /// persists.
        /// </summary>
        LoginsModel login;
        /// <summary>
        /// Read-only registration data shown in the two grids; lbNumeroUC reads it directly at
        /// construction, so it must be loaded before InitComponent runs.
        /// </summary>
        DadosCadastraisUcModel model;

        /// <summary>
        /// Set at the start of removal so OnDisappearing does not save a UC that is being deleted;
        /// cleared again if removal fails.
        /// </summary>
        bool ucRemovida = false;
        /// <summary>
        /// Dirty flag: SalvarDados returns without persisting while it is false, and it is cleared
        /// only after a successful save.
        /// </summary>
        bool registroAlterado = false;

        /// <summary>
        /// Order matters: recuperarLogin must run before InitComponent because the UC number label
        /// reads model directly, and InitLayout needs the controls InitComponent created. Content
        /// is assigned last because scrollViewMain only exists after InitLayout.
        /// </summary>
        public AlterarDadosBaseUCView(int? _codigoUC = null, UseListView _listViewToUpdate = null) : base(TipoTitulo.ApelidoUC)
        {
            this.codigoUC = _codigoUC;
            this.listViewToUpdate = _listViewToUpdate;
            this.Padding = 0;
            recuperarLogin();

            InitComponent();
            InitLayout();

            this.Content = scrollViewMain;
        }

        private void recuperarLogin()
        {
            // Example: with no code passed, the lookup uses
            // VariaveisAmbiente.UCLogada.Login.CodigoUc; with a code passed, that code is used
            // instead.
            login = new LoginController().RecuperarLogin(codigoUC.HasValue ? codigoUC.Value : VariaveisAmbiente.UCLogada.Login.CodigoUc);
            model = new UCController().BuscaDadosCadastraisUC(codigoUC);
            // Also called after a failed save, so reassigning BindingContext here makes the bound
            // controls show the reloaded login instead of the unsaved edits.
            BindingContext = login;
        }

        private void InitComponent()
        {
            imgAvatarUC = new UseImage(true)
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Aspect = Aspect.AspectFill,
                WidthRequest = 70,
                HeightRequest = 70,
            };
            // Resolves against the page BindingContext, i.e. login.Avatar.
            imgAvatarUC.SetBinding(Image.SourceProperty, "Avatar");
            imgAvatarUC.Clicked += ImgAvatarUC_Clicked;

            entryApelidoUC = new UseEntry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                MaxLength = 20,
            };
            // TextChanged fires on any change of Text, not only typing, and the handler just marks
            // the record dirty; the actual save is deferred to OnDisappearing.
            entryApelidoUC.SetBinding(Entry.TextProperty, "Apelido");
            entryApelidoUC.TextChanged += EntryApelidoUC_TextChanged;

            switchReceber = new Switch();
            // The stored ReceberPush value passes through IntToBoolConverter to drive the switch
            // state.
            switchReceber.SetBinding(Switch.IsToggledProperty, "ReceberPush", converter: new IntToBoolConverter());
            switchReceber.Toggled += SwitchReceber_Toggled;

            // Set once from the model rather than bound, so it will not follow later changes to
            // model.
            lbNumeroUC = new UseLabel()
            {
                Style = ThemeStyle.lbPadraoStartExpand,
                Text = model.CodigoUc.ToString()
            };

            lbNomeUC = new UseLabel()
            {
                Style = ThemeStyle.lbPadraoStartExpand
            };
            // No source is given here; at layout time these labels sit under the stack whose
            // BindingContext is model, so "Nome" and the following paths resolve against the
            // registration data.
            lbNomeUC.SetBinding(Label.TextProperty, "Nome");

            lbFone = new UseLabel()
            {
                Style = ThemeStyle.lbPadraoStartExpand
            };
            // Fone and FoneCelular are shown through PhoneFormatterConverter rather than as the
            // raw bound value.
            lbFone.SetBinding(Label.TextProperty,  new Binding("Fone", converter: new PhoneFormatterConverter()));

            lbCelular = new UseLabel()
            {
                Style = ThemeStyle.lbPadraoStartExpand
            };
            lbCelular.SetBinding(Label.TextProperty, new Binding("FoneCelular", converter: new PhoneFormatterConverter()));

            lbEmail = new UseLabel()
            {
                Style = ThemeStyle.lbPadraoStartExpand
            };
            lbEmail.SetBinding(Label.TextProperty, "Email");

            lbComplemento = new UseLabel()
            {
                Style = ThemeStyle.lbPadraoStartExpand
            };
            lbComplemento.SetBinding(Label.TextProperty, "Complemento");

            lbCEP = new UseLabel()
            {
                Style = ThemeStyle.lbPadraoStartExpand
            };
            lbCEP.SetBinding(Label.TextProperty, "Cep");

            lbEndereco = new UseLabel()
            {
                Style = ThemeStyle.lbPadraoStartExpand
            };
            lbEndereco.SetBinding(Label.TextProperty, "Endereco");

            lbBairro = new UseLabel()
            {
                Style = ThemeStyle.lbPadraoStartExpand
            };
            lbBairro.SetBinding(Label.TextProperty, "Bairro");

            lbCidade = new UseLabel()
            {
                Style = ThemeStyle.lbPadraoStartExpand
            };
            lbCidade.SetBinding(Label.TextProperty, "Cidade");
        }

        /// <summary>
        /// Only marks the change; nickname edits are persisted when the page disappears.
        /// </summary>
        private void EntryApelidoUC_TextChanged(object sender, TextChangedEventArgs e)
        {
            registroAlterado = true;
        }

        /// <summary>
        /// Leaving the page flushes pending edits; if nothing changed, SalvarDados returns without
        /// writing.
        /// </summary>
        protected override void OnDisappearing()
        {
            if (!ucRemovida)
                SalvarDados();
        }

        /// <summary>
        /// Unlike the nickname, the notification preference is saved immediately on each toggle.
        /// </summary>
        private void SwitchReceber_Toggled(object sender, ToggledEventArgs e)
        {
            registroAlterado = true;
            SalvarDados();
        }

        /// <summary>
        /// The popup receives this page as its IPopupAvatarSelecao and reports the chosen avatar
        /// back through SalvarModifPopup; the push is not awaited.
        /// </summary>
        private void ImgAvatarUC_Clicked(object sender, EventArgs e)
        {
            AvatarSelecaoPopupView view = new AvatarSelecaoPopupView(this);

            Rg.Plugins.Popup.Extensions.NavigationExtension.PushPopupAsync(this.Navigation, view);
        }

        private void InitLayout()
        {
            // Fixed 120-unit caption column and a star column for values; children are placed in
            // rows beyond the single declared row, and the grid adds rows for them.
            Grid gridUC = new Grid()
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(120) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                }
            };
            // Each pair places a caption in column 0 and its value label in column 1 of the same
            // row, rows 0 through 5.
            gridUC.Children.Add(new UseLabel() { Style = ThemeStyle.lbPadraoStartExpand, Text = "UC" }, 0, 0);
            gridUC.Children.Add(lbNumeroUC, 1, 0);
            gridUC.Children.Add(new UseLabel() { Style = ThemeStyle.lbPadraoStartExpand, Text = "Nome" }, 0, 1);
            gridUC.Children.Add(lbNomeUC, 1, 1);
            gridUC.Children.Add(new UseLabel() { Style = ThemeStyle.lbPadraoStartExpand, Text = "Fone" }, 0, 2);
            gridUC.Children.Add(lbFone, 1, 2);
            gridUC.Children.Add(new UseLabel() { Style = ThemeStyle.lbPadraoStartExpand, Text = "Celular" }, 0, 3);
            gridUC.Children.Add(lbCelular, 1, 3);
            gridUC.Children.Add(new UseLabel() { Style = ThemeStyle.lbPadraoStartExpand, Text = "E-mail" }, 0, 4);
            gridUC.Children.Add(lbEmail, 1, 4);
            gridUC.Children.Add(new UseLabel() { Style = ThemeStyle.lbPadraoStartExpand, Text = "Complemento" }, 0, 5);
            gridUC.Children.Add(lbComplemento, 1, 5);

            Grid gridEndereco = new Grid()
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(120) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                }
            };

            // Same caption/value layout for the address block, rows 0 through 3.
            gridEndereco.Children.Add(new UseLabel() { Style = ThemeStyle.lbPadraoStartExpand, Text = "CEP" }, 0, 0);
            gridEndereco.Children.Add(lbCEP, 1, 0);
            gridEndereco.Children.Add(new UseLabel() { Style = ThemeStyle.lbPadraoStartExpand, Text = "Endereço" }, 0, 1);
            gridEndereco.Children.Add(lbEndereco, 1, 1);
            gridEndereco.Children.Add(new UseLabel() { Style = ThemeStyle.lbPadraoStartExpand, Text = "Bairro" }, 0, 2);
            gridEndereco.Children.Add(lbBairro, 1, 2);
            gridEndereco.Children.Add(new UseLabel() { Style = ThemeStyle.lbPadraoStartExpand, Text = "Município" }, 0, 3);
            gridEndereco.Children.Add(lbCidade, 1, 3);

            // Vertical order: avatar, nickname, notification switch, the model-bound data block,
            // then the remove button pushed to the bottom by EndAndExpand.
            scrollViewMain = new ScrollView {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Padding = 10,
                    Spacing = 10,
                    Children =
                {
                    new StackLayout
                    {
                        // These three rows inherit the page BindingContext, so they edit login.
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.Start,
                        Spacing = 10,
                        Children =
                        {
                            new UseLabel() { Text = "Alterar avatar", WidthRequest = 110},
                            imgAvatarUC
                        }
                    },
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.Start,
                        Spacing = 10,
                        Children =
                        {
                            new UseLabel() { Text = "Apelido", WidthRequest = 110},
                            entryApelidoUC
                        }
                    },

                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.Start,
                        Spacing = 10,
                        Children =
                        {
                            new UseLabel() { Text = "Receber notificações", WidthRequest = 110},
                            switchReceber
                        }
                    },

                    new StackLayout
                    {
                        Style = ThemeStyle.StackContent,
                        BindingContext = model,
                        Children =
                        {
                            new StackLayout
                            {
                                // gridUC and gridEndereco inherit model from the enclosing stack's
                                // BindingContext, not login.
                                Style = ThemeStyle.StackPadraoExpandFill,
                                Children = {
                                    gridUC
                                }
                            },
                            new UseLine(),
                            new StackLayout
                            {
                                Padding = new Thickness(0,5,0,0),
                                Style = ThemeStyle.StackPadraoExpandFill,
                                Children = {
                                    gridEndereco
                                }
                            }
                        }
                    },
                    new UseButton
                    {
                        Text = "Remover UC",
                        VerticalOptions=LayoutOptions.EndAndExpand,
                        HorizontalOptions=LayoutOptions.Fill,
                        BackgroundColor = VariaveisTheme.CorBotaoExcluir,
                        Command = new Command(CommandRemoverUC)
                    }
                }
                }
            };
        }

        private void UseListViewAvatares_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
        }

        /// <summary>
        /// Removal flow: confirm, cancel push registration, delete the local login, then either log
        /// out or refresh lists and close the page.
        /// </summary>
        private async void CommandRemoverUC()
        {
            // Declining the confirmation leaves everything untouched.
            if (!await UseMsgPergunta("Deseja realmente excluir esta UC?"))
                return;

            Infra.Utils.AlertUtils.ShowLoading("Removendo UC");

            try
            {
                // Set before any await so that the page disappearing during navigation or logout
                // skips SalvarDados.
                ucRemovida = true;
                // The push registration is cancelled before the local login is removed.
                await new PushController().CancelarRegistro(login.CodigoUc);
                UCController ucController = new UCController();
                new LoginController().RemoverLoginUC(login.CodigoUc);

                // With no UC left, the user is told and logged out instead of returning to a list.
                if (ucController.RecuperarUCs().Count == 0)
                {
                    AlertUtils.HideLoading();
                    await UseMsgAlertAsync("Você não possui nenhuma UC cadastrada.");
                    App.MainPageView.EfetuaLogout();
                    return;
                }
                else if (VariaveisAmbiente.UCLogada != null && login.CodigoUc == VariaveisAmbiente.UCLogada.Login.CodigoUc)
                {
                    // Removing the UC that is currently logged in also forces a logout so another
                    // UC can be chosen.
                    AlertUtils.HideLoading();
                    await UseMsgAlertAsync("Você removeu a UC atual. É necessário selecionar outra UC.");
                    App.MainPageView.EfetuaLogout();
                    return;
                }

                // Lets the calling list reload so the removed UC disappears from it.
                if (listViewToUpdate != null)
                    listViewToUpdate.RefreshCommand.Execute(null);
                App.MainPageView.AtualizarListaUC();
                // OnDisappearing fires here, but ucRemovida is true so no save happens.
                await Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                // Restores normal behaviour so a later disappearance saves pending edits again.
                ucRemovida = false;
                UseMsgError(ex);
            }
            finally
            {
                // Runs on every path, including the early returns after logout.
                AlertUtils.HideLoading();
            }
        }

        /// <summary>
        /// async void, so callers such as OnDisappearing and the toggle handler do not wait for it;
        /// the loading indicator is shown before the dirty check and hidden in finally even when
        /// nothing is saved.
        /// </summary>
        private async void SalvarDados()
        {
            AlertUtils.ShowLoading("Salvando dados");

            try
            {
                // Nothing changed since the last successful save, so there is nothing to write.
                if (!registroAlterado)
                    return;

                await new LoginController().SalvarLogin(login);

                // When the edited UC is the logged-in one, its session copy is updated to match
                // and the main page header and this page's title are refreshed.
                if (VariaveisAmbiente.UCLogada.Login.CodigoUc == login.CodigoUc)
                {
                    VariaveisAmbiente.UCLogada.Login.Avatar = login.Avatar;
                    VariaveisAmbiente.UCLogada.Login.Apelido = login.Apelido;
                    VariaveisAmbiente.UCLogada.Login.ReceberPush = login.ReceberPush;
                    App.MainPageView.AtualizarDadosUcLogada();
                    SetTipoTitle(TipoTitulo.ApelidoUC);
                }

                if (listViewToUpdate != null)
                    listViewToUpdate.RefreshCommand.Execute(null);

                // Cleared only after every step above succeeds, so a failed save leaves the flag
                // set for a later retry.
                registroAlterado = false;

                // Waits 200 ms on a background task before asking the main page to rebuild its UC
                // list.
                await Task.Run(async () =>
                {
                    await Task.Delay(200);
                    App.MainPageView.AtualizarListaUC();
                });
            }
            catch (Exception ex)
            {
                // On failure the login is reloaded from storage and rebound, discarding the
                // unsaved edits; registroAlterado stays true, so the next save attempt uses the
                // reloaded values.
                recuperarLogin();
                UseMsgError(ex);
            }
            finally
            {
                AlertUtils.HideLoading();
            }
        }

        /// <summary>
        /// Callback from the avatar popup; a null argument means nothing was chosen and leaves the
        /// record as is.
        /// </summary>
        public void SalvarModifPopup(object obj)
        {
            if (obj == null)
                return;

            // The popup must pass a string; any other type makes this cast throw.
            string codigo = (string)obj;

            login.Avatar = codigo;

            // Avatar changes, like the toggle, are saved immediately rather than waiting for the
            // page to close.
            registroAlterado = true;
            SalvarDados();
        }
    }
}
