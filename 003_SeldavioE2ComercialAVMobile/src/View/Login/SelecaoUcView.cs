/*
 * A Xamarin.Forms page lists the consumer units (UCs) returned by
 * UCController.RecuperarListaLoginUc. The user can pick one, add another through LoginView, or
 * open an edit screen from a row. The list loads when the page is built, on pull-to-refresh, and
 * through AtualizaListaUc, and it is always bound on the main thread. A "Novo" toolbar button is
 * built when the page appears and removed when it disappears; when App.MainPageView exists, the
 * button lives on the app's main page toolbar, and the main view's protocol button is put back on
 * leaving. SelecaoUcViewCell renders each row by binding paths under Login and Uc.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Seldavio.E2.Comercial.AV.Mobile.Controller;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseImage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseListView;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseContentPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Converter;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Model;
using Seldavio.E2.Comercial.AV.Mobile.View.UC;
using Xamarin.Forms;
using XLabs;

namespace Seldavio.E2.Comercial.AV.Mobile.View.Login
{
    /// <summary>
    /// The constructor flag decides what SelecionarUC does after a pick: finish a login, or return
    /// to the home screen.
    /// </summary>
    public class SelecaoUcView : UseContentPage
    {
        /// <summary>
        /// Replaced by each load in CarregaDadosLista and bound as the list's ItemsSource.
        /// </summary>
        private List<InserirLoginUcDtoModel> listaUcs = new List<InserirLoginUcDtoModel>();
        private UseListView listViewUnidades;
        /// <summary>
        /// Null after OnDisappearing. On iOS, OnAppearing uses that null to know the button must be
        /// built again.
        /// </summary>
        private ToolbarItem toolBarAdd;

        /// <summary>
        /// False only while CommandBtnAddUC is pushing LoginView. If the page disappears during
        /// that push, OnDisappearing skips putting the protocol button back, because the user is
        /// moving forward rather than back to the root.
        /// </summary>
        private bool removerBtnToolBar = true;

        /// <summary>
        /// True means a selection writes the logged-user parameter and shows the client menu. False
        /// means it pops this page and navigates home.
        /// </summary>
        private bool isSelecaoParaLogin;

        public SelecaoUcView(bool _isSelecaoParaLogin)
            : base(TipoTitulo.Personalizado)
        {
            Title = "Gerenciar UCs";

            isSelecaoParaLogin = _isSelecaoParaLogin;

            // Must run before listViewUnidades is added to the layout and before
            // CarregaDadosLista, because both use the list view it creates.
            InitComponent();

            StackLayout contentLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical
            };

            contentLayout.Children.Add(new UseLabel
            {
                Text = "Selecione qual unidade consumidora você deseja gerenciar.",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
            });
            contentLayout.Children.Add(listViewUnidades);

            Content = contentLayout;
            // The first load happens here, so the list is filled without a pull-to-refresh.
            // Because of that, IsRefreshing is false and the finally block skips EndRefresh.
            CarregaDadosLista();

            // On iOS the add button is created here, and again in OnAppearing once OnDisappearing
            // has removed it. Other platforms create it in OnAppearing each time the page shows.
            if (Device.OS == TargetPlatform.iOS)
            {
                setAddToolBarButton();
            }
        }

        /// <summary>
        /// Builds the list view. The refresh command reuses CarregaDadosLista, whose finally ends
        /// the refresh spinner.
        /// </summary>
        private void InitComponent()
        {
            listViewUnidades = new UseListView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemTemplate = new DataTemplate(typeof(SelecaoUcViewCell)),
                HasUnevenRows = true,
                RefreshCommand = new Command(() =>
                {
                    CarregaDadosLista();
                }),
            };
            // Row taps go through SelecionarUC, the same path the public method offers to other
            // callers.
            listViewUnidades.ItemSelected += UseListViewUnidades_ItemSelected;
        }

        /// <summary>
        /// Builds a new item on each call. With a main view present, the main page toolbar is
        /// cleared first, so the protocol button and any other items are removed and only "Novo" is
        /// left. Otherwise the item goes on this page's own toolbar.
        /// </summary>
        private void setAddToolBarButton()
        {
            toolBarAdd = new ToolbarItem
            {
                Text = "Novo",
                Icon = "ToolBarImgAdd",
                Order = ToolbarItemOrder.Primary,
                IsDestructive = true,
            };
            toolBarAdd.Command = new Command(() =>
            {
                CommandBtnAddUC();
            });

            if (App.MainPageView != null)
            {
                App.currentApp.MainPage.ToolbarItems.Clear();
                App.currentApp.MainPage.ToolbarItems.Add(toolBarAdd);
            }
            else
            {
                ToolbarItems.Add(toolBarAdd);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();            

            // On iOS only once OnDisappearing has dropped the button the constructor added. Adding
            // it while that one is still there would put a second one on the toolbar.
            if (Device.OS != TargetPlatform.iOS || toolBarAdd == null)
            {
                setAddToolBarButton();
            }
        }

        /// <summary>
        /// Undoes setAddToolBarButton. It clears the toolbar the button was placed on and nulls
        /// toolBarAdd, so the next OnAppearing can rebuild it on every platform.
        /// </summary>
        protected override void OnDisappearing()
        {
            if (App.MainPageView != null)
            {
                 //se nao fizer isso, o botão da tollbar fica piscando!
                 App.currentApp.MainPage.ToolbarItems.Clear();
                 toolBarAdd = null;

                 //adiciona os botões novamente (algumas rotas nao permitem a chamada do OnDisappearing
                 if (removerBtnToolBar) //indica que a tela chamou para realizar esta operação, é utilizado quando a opção é chamada por tela para tela, ou seja, quando esta tela esta indo para outra e nao voltando para a tela raiz. O uso em demasia faz a tollbar_button ficar duplicada.
                 {
                     // The Contains check keeps the protocol button from being added twice when
                     // this runs more than once.
                     if (!App.currentApp.MainPage.ToolbarItems.Contains(App.MainPageView.ToolbarItemProtocolo))
                         App.currentApp.MainPage.ToolbarItems.Add(App.MainPageView.ToolbarItemProtocolo);
                 }
            }
            else
            {
                // Without a main view, only this page's own toolbar held the button, so clearing
                // it is enough.
                ToolbarItems.Clear();
                toolBarAdd = null;
            }

            base.OnDisappearing();
        }

        /// <summary>
        /// The method is async void, so nothing awaits it. Any failure, including from the
        /// login-type lookup, is shown with UseMsgError instead of being thrown.
        /// </summary>
        private async void CommandBtnAddUC()
        {
            try
            {
                // The login type is looked up first when there is no authorization yet or its type
                // is Nenhum, so LoginView opens with a known login type.
                if (VariaveisAmbiente.Authorization == null || VariaveisAmbiente.Authorization.TipoLogin == TipoLogin.Nenhum)
                    await new AutenticacaoController().BuscaTipoLogin();

                removerBtnToolBar = false;
                // LoginView receives true and this page. The flag was lowered just before, so the
                // disappearance caused by this push leaves the main toolbar without the protocol
                // button.
                await Navigation.PushAsync(new LoginView(true, this));
                // Restored after the push completes, so a later disappearance (going back toward
                // the root) re-adds the protocol button.
                removerBtnToolBar = true;
            }
            catch (Exception ex)
            {
                UseMsgError(ex);
            }
        }

        /// <summary>
        /// Reloads this list through the same refresh command the pull gesture uses. The main
        /// view's own UC list is then refreshed on a thread-pool task 200 ms later. That task is
        /// not awaited, so the method returns right away.
        /// </summary>
        public void AtualizaListaUc()
        {
            listViewUnidades.RefreshCommand.Execute(null);
            Task.Run(async () =>
            {
                await Task.Delay(200);

                App.MainPageView.AtualizarListaUC();
            });
        }

        /// <summary>
        /// Clearing SelectedItem at the end fires this event again with a null item. The early
        /// return ends that second call without doing anything.
        /// </summary>
        private async void UseListViewUnidades_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                if (e.SelectedItem == null)
                    return;

                // The as cast yields null for any item that is not an InserirLoginUcDtoModel;
                // SelecionarUC then shows its alert and returns false.
                await SelecionarUC(e.SelectedItem as InserirLoginUcDtoModel);
                
                //Desmarca a seleção
                ((ListView)sender).SelectedItem = null;
            }
            catch (Exception ex)
            {
                UseMsgError(ex);
            }
        }


        /// <summary>
        /// Realiza operações ligados a selecionar a UC.
        /// Esta informação pode ser selecionada pelo usuário ou pode ser selecionado pelo fluxo.
        /// </summary>
        /// <param name="modelDTO">UC selecionada para ser editada</param>
        public async Task<bool> SelecionarUC(InserirLoginUcDtoModel modelDTO)
        {
            // A null model shows an alert and returns false without navigating.
            if (modelDTO == null)
            {
                UseMsgAlert("Nenhuma UC válida selecionada.");
                return false;
            }

            try
            {

                // The login path writes "S" under the logged-user key and replaces the screen with
                // the client menu. It does not pop this page.
                if (isSelecaoParaLogin)
                {
                    ParameterHandler parameterHandler = new ParameterHandler();
                    parameterHandler.WriteParameter(AutenticacaoController.PARAMETER_KEY_USU_LOGADO, "S");

                    App.currentApp.ShowEhClienteMenuPage();
                }
                else
                {
                    // The management path pops this page first and then sends the main view to
                    // Home, so the user lands on the home screen.
                    await Navigation.PopAsync();
                    App.MainPageView.NavigateTo(NavigateOpt.Home, null);
                }

                // Both paths end by passing the chosen UC code to the main view. The result is
                // true only when no step threw; an exception is shown and gives false.
                App.MainPageView.SelecionarUC(modelDTO.Uc.CodigoUc, true);
            }
            catch (Exception ex)
            {
                UseMsgError(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Shows the loading alert and posts the fetch-and-bind to the main thread. The try/finally
        /// here only guards the posting itself, while the posted action catches its own errors.
        /// </summary>
        private void CarregaDadosLista()
        {
            try
            {
                AlertUtils.ShowLoading("Buscando UCs");

                // The list is fetched and bound inside a call posted to the main thread, so
                // ItemsSource is always set on the UI thread. The finally block below runs right
                // after the post, not after the fetch, so the posted action shows its own errors.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        // The list from the controller replaces the previous one outright, so rows
                        // removed elsewhere disappear on the next load.
                        listaUcs = new UCController().RecuperarListaLoginUc();
                        listViewUnidades.ItemsSource = listaUcs;
                    }
                    catch (Exception ex)
                    {
                        UseMsgError(ex);
                    }
                });
            }
            catch (Exception ex)
            {
                UseMsgError(ex);
            }
            finally
            {
                AlertUtils.HideLoading();

                // Only a pull-to-refresh sets IsRefreshing, so this ends the spinner for that path
                // and does nothing for the constructor or AtualizaListaUc calls.
                if (listViewUnidades.IsRefreshing)
                    listViewUnidades.EndRefresh();
            }
        }

    }

    /// <summary>
    /// Row template that the list's DataTemplate builds for each cell. Its BindingContext is the
    /// row's InserirLoginUcDtoModel, and every binding path below is read from that model.
    /// </summary>
    public class SelecaoUcViewCell : ViewCell
    {
        private UseImage imgAvatar, imgEditar;
        private UseLabel lbApelido, lbUc, lbEndereco, lbNome, lbBairro, lbRegiao, lbRecebeNotificacao;

        public SelecaoUcViewCell()
        {
            InitComponent();

            // Two columns sit side by side: the avatar above the edit image on the left, and the
            // stacked labels on the right. A last row pairs a fixed caption with the notification
            // value.
            View = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(5, 10),
                Children = {
                    new StackLayout()
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.Start,
                        Orientation = StackOrientation.Horizontal,
                        Children=
                        {
                            new StackLayout
                            {
                                HorizontalOptions = LayoutOptions.Start,
                                VerticalOptions = LayoutOptions.Fill,
                                Children =
                                {
                                    imgAvatar,
                                    imgEditar
                                }
                            },
                            new StackLayout{
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.Start,
                                Orientation = StackOrientation.Vertical,
                                Spacing=0,
                                Children={
                                    lbApelido,
                                    lbUc,
                                    lbNome,
                                    lbEndereco,
                                    lbBairro,
                                    lbRegiao,
                                    new StackLayout
                                    {
                                        HorizontalOptions = LayoutOptions.FillAndExpand,
                                        VerticalOptions = LayoutOptions.Start,
                                        Orientation = StackOrientation.Horizontal,
                                        Padding = new Thickness(0, 0, 0, 7),
                                        Spacing = 5,
                                        Children=
                                        {
                                            new UseLabel(){
                                                Text = "Receber notificações:",
                                                InputTransparent=true
                                            },
                                            lbRecebeNotificacao
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Builds each view and sets its binding. Most views are InputTransparent, so taps on them
        /// fall through to the cell and trigger the list's ItemSelected; imgEditar is left
        /// tappable.
        /// </summary>
        private void InitComponent()
        {
            imgAvatar = new UseImage(true)
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                Aspect = Aspect.AspectFill,
                WidthRequest = 70,
                HeightRequest = 70,
                InputTransparent = true
            };
            // The avatar source comes from Login.Avatar, converted by the project's
            // ImageSourceConverter rather than the Xamarin.Forms one.
            imgAvatar.SetBinding(UseImage.SourceProperty, "Login.Avatar", converter: new Infra.Converter.ImageSourceConverter());

            // IsVisible is read once from VariaveisAmbiente.UCLogada when the cell is created and
            // is not bound. A cell already built does not change when that value changes.
            imgEditar = new UseImage(true)
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFill,
                WidthRequest = 45,
                HeightRequest = 45,
                Source = "ImgEditar",
                IsVisible = VariaveisAmbiente.UCLogada != null, // se for null é por que não permite alteração de UC... mas a propriedade que determina isto está na unidade sendo apresentada. Ficou assim para nao criar um modelo com unicidade apenas para isso.
            };

            // The tap goes to imgEditar_Clicked rather than to list selection, so editing a row
            // does not select its UC.
            imgEditar.Clicked += imgEditar_Clicked;


            lbApelido = new UseLabel()
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                XAlign = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                InputTransparent = true,
            };
            lbApelido.SetBinding(UseLabel.TextProperty, "Login.Apelido");

            lbUc = new UseLabel()
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                XAlign = TextAlignment.Start,
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                InputTransparent = true
            };
            // The code is formatted through stringFormat; for example, a CodigoUc of 12345 shows
            // as "UC: 12345".
            lbUc.SetBinding(UseLabel.TextProperty, "Uc.CodigoUc", stringFormat: "UC: {0}");

            lbNome = new UseLabel()
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                XAlign = TextAlignment.Start,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                InputTransparent = true
            };
            lbNome.SetBinding(UseLabel.TextProperty, "Uc.Nome");

            lbEndereco = new UseLabel()
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                XAlign = TextAlignment.Start,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                InputTransparent = true
            };
            lbEndereco.SetBinding(UseLabel.TextProperty, "Uc.Endereco");

            lbBairro = new UseLabel()
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                XAlign = TextAlignment.Start,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                InputTransparent = true
            };
            // Binds the whole Uc object rather than one property, and IdBairroToBairroConverter
            // turns it into the neighborhood text.
            lbBairro.SetBinding(UseLabel.TextProperty, "Uc", converter: new IdBairroToBairroConverter());

            lbRegiao = new UseLabel()
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                XAlign = TextAlignment.Start,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                InputTransparent = true
            };
            // The region code is shown through IdRegiaoToRegiaoConverter rather than as the raw
            // value.
            lbRegiao.SetBinding(UseLabel.TextProperty, "Uc.CodigoRegiao", converter: new IdRegiaoToRegiaoConverter());


            lbRecebeNotificacao = new UseLabel
            {
                InputTransparent = true
            };
            // Login.ReceberPush is shown through SimNaoConverter, built with true, next to the
            // "Receber notificações:" caption.
            lbRecebeNotificacao.SetBinding(UseLabel.TextProperty, "Login.ReceberPush", converter: new SimNaoConverter(true));
        }

        /// <summary>
        /// Reads the row's model from BindingContext and opens AlterarDadosBaseUCView with
        /// Login.CodigoUc and the cell's parent cast to UseListView. That parent is null when it is
        /// not a UseListView.
        /// </summary>
        async void imgEditar_Clicked(object sender, EventArgs e)
        {
            var bindingUsuLogin = this.BindingContext as InserirLoginUcDtoModel;

            if (App.IsTablet)
                await App.MainPageView.OpenInNavigation(new AlterarDadosBaseUCView(bindingUsuLogin.Login.CodigoUc, this.ParentView as UseListView), false);
            else
                await App.MainPageView.OpenInNavigation(new AlterarDadosBaseUCView(bindingUsuLogin.Login.CodigoUc, this.ParentView as UseListView), false);
        }
    }
}
