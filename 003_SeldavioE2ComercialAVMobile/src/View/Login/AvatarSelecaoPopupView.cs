/*
 * Shows a popup listing the avatars from LoginController and passes the one the user taps to the
 * page model given to the constructor. The constructor builds the controls, nests them into the
 * layout, and then sets that layout as the popup content. Selecting an avatar hands its string
 * form to SalvarModifPopup and closes the popup. The close icon closes it without saving anything.
 */
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using Seldavio.E2.Comercial.AV.Mobile.Controller;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseImage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseListView;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.View.Login
{
    public class AvatarSelecaoPopupView : PopupPage
    {
        StackLayout stackMain;
        UseListView listViewAvatares;
        UseImage imgBtnFechar;
        UseLabel lbTitulo;

        /// <summary>
        /// Receives the chosen avatar. It is set once in the constructor and used only in the
        /// selection handler.
        /// </summary>
        private readonly IPopupAvatarSelecao _pageModel;

        public AvatarSelecaoPopupView(IPopupAvatarSelecao page)
        {
            _pageModel = page;

            // Must run before InitLayout, because InitLayout places lbTitulo, imgBtnFechar and
            // listViewAvatares into stacks, so those fields must already hold their controls.
            InitComponents();
            InitLayout();
            Content = stackMain;
        }

        void InitComponents()
        {
            lbTitulo = new UseLabel()
            {
                Text = "Avatares",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = VariaveisTheme.CorTheme,
                TextColor = VariaveisTheme.CorTextNavigationBar,
                HorizontalTextAlignment = TextAlignment.Start,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label))
            };

            imgBtnFechar = new UseImage(true)
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Source = "ImgRemoverBranco",
                HeightRequest = 20,
                WidthRequest = 20
            };
            // Closing through this icon never calls SalvarModifPopup, so the page model sees no
            // change.
            imgBtnFechar.Clicked += ImgBtnFechar_Clicked;

            listViewAvatares = new UseListView()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemsSource = new LoginController().GetListaAvatares(),
                ItemTemplate = new DataTemplate(typeof(AvatarListViewCell)),
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true
            };

            listViewAvatares.ItemSelected += ListViewAvatares_ItemSelected;
            
            
        }

        private async void ImgBtnFechar_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopPopupAsync();
        }

        void InitLayout()
        {
            // A padded outer stack holds a white card. The card has a themed header row with the
            // title on the left and the close icon at the end, then the avatar list filling the
            // remaining height.
            stackMain = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(20),
                Children =
                {
                    new StackLayout()
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.Fill,
                        Padding = new Thickness(5,10,5,5),
                        BackgroundColor = Color.White,
                        Children =
                        {
                            new StackLayout()
                            {
                                BackgroundColor = VariaveisTheme.CorTheme,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.Start,
                                Orientation = StackOrientation.Horizontal,
                                Padding = 3,
                                Children =
                                {
                                   lbTitulo,
                                   imgBtnFechar
                                }
                            },
                            listViewAvatares
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Reads the tapped item's string, clears the selection, and rebinds the list to a fresh
        /// avatar list. It then hands the string to the page model and closes the popup.
        /// </summary>
        private async void ListViewAvatares_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null a few lines below raises ItemSelected again with a null
            // item. This return ends that second call before it reaches the page model or pops the
            // popup a second time.
            if (e.SelectedItem == null)
                return;
            
            // Taken before the selection is cleared. It is the same string form that
            // AvatarListViewCell uses as the image source.
            var imagemSelecionada = e.SelectedItem.ToString();
            (sender as ListView).SelectedItem = null;

            ((ListView)sender).ItemsSource = new LoginController().GetListaAvatares();
            // Called before the popup is popped, so the page model already holds the new avatar
            // when the popup disappears.
            _pageModel.SalvarModifPopup(imagemSelecionada);

            await Navigation.PopPopupAsync();
        }
    }
}
