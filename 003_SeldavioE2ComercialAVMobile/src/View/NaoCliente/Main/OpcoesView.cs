/*
 * Builds the side menu page from a tappable "Conectar UC" header, a divider line and a list of
 * menu items drawn by OpcoesViewCell. The list items come from GetItensMenu, and each one pairs a
 * title and an icon with a NavigateOpt value. listMenu is public so other code can reach it, and
 * no selection handler is attached to it here. Tapping the header closes the shared main page's
 * menu, waits for AutenticacaoController to look up the login type, and then pushes a LoginView on
 * that page's navigation stack.
 */
using System;


using System.Collections.Generic;
using Xamarin.Forms;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseListView;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLine;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Model;
using Xamarin.Forms.Internals;
using Seldavio.E2.Comercial.AV.Mobile.View.Login;
using Seldavio.E2.Comercial.AV.Mobile.Controller;

namespace Seldavio.E2.Comercial.AV.Mobile.View.NaoCliente.Main
{
    public class OpcoesView : Infra.Componentes.UseContentPage.UseContentPage
    {

        public UseListView listMenu;

        StackLayout stackConectarUC;

        public OpcoesView() : base(TipoTitulo.Personalizado)
        {
            Title = "Menu";
            Icon = "iconMenu";
            initComponent();
            initLayout();
        }

        void initComponent()
        {

            // HasUnevenRows lets each OpcoesViewCell set its own row height, and the height of
            // that cell's icon differs between tablet and phone.
            listMenu = new UseListView
            {
                ItemsSource = GetItensMenu(),
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,

                ItemTemplate = new DataTemplate(typeof(OpcoesViewCell)),
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true
            };



            stackConectarUC = new StackLayout
            {
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0, 10, 10, 0),
                Children =
                {
                    new Label
                    {
                        // The label is input transparent, so a tap on its text reaches the gesture
                        // recognizer on stackConectarUC instead of stopping at the label.
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        VerticalOptions = LayoutOptions.Fill,
                        Text = "Conectar UC",
                        FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                        FontAttributes = FontAttributes.Bold,
                        InputTransparent = true
                    }
                }
            };

            var tapConectarUC = new TapGestureRecognizer();
            tapConectarUC.Tapped += tapConectarUC_Tapped;
            stackConectarUC.GestureRecognizers.Add(tapConectarUC);
        }



        void initLayout()
        {
            var content = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 0.0,
                Padding = 0.0,
                Children =
                {
                    new StackLayout
                    {
                        // Device.OnPlatform gives 20 top padding on iOS and 0 on Android and
                        // Windows Phone.
                        Spacing = 20,
                        Padding = new Thickness(10, Device.OnPlatform(20, 0, 0), 10, 0),
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Children =
                        {
                            stackConectarUC,
                            new UseLine{BackgroundColor = VariaveisTheme.CorBaseSistemaTile},
                            listMenu
                        }
                    }
                }
            };
            
            Content = content;
        }

        List<MenuItemOpcoes> GetItensMenu()
        {
            // Each call builds a new list. The order of the items here is the order they appear in
            // the menu.
            return new List<MenuItemOpcoes>
            {
                new MenuItemOpcoes
                {
                    Title = "Página inicial",
                    IconSource = "ImgHome",
                    Menu = NavigateOpt.Home,
                },
                new MenuItemOpcoes
                {
                    Title = "Informações do aplicativo",
                    IconSource = "ImgInfoAplicativo",
                    Menu = NavigateOpt.InfoAplicativo
                }
            };
        }

        /// <summary>
        /// async void because it is an event handler, so its errors are shown here.
        /// </summary>
        async void tapConectarUC_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The menu is closed before the awaited work starts, so it is already hidden when
                // the login page or an error message appears.
                App.NaoClienteMainPageView.IsPresented = false;

                // BuscaTipoLogin is awaited first. If it throws, the login page is not pushed and
                // the catch reports the error.
                await new AutenticacaoController().BuscaTipoLogin();

                // The login page goes on the shared main page's navPage, not on this menu page's
                // own Navigation.
                await App.NaoClienteMainPageView.navPage.PushAsync(new LoginView(false, null));
            }
            catch (Exception ex)
            {
                UseMsgError(ex);
            }
        }
    }
}
