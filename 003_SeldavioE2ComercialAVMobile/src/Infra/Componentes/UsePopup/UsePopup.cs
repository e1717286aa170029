/*
 * Builds a modal popup on an XLabs PopupLayout. GetLayoutPopup places the caller's ViewPopup under
 * a title bar with a close image, puts them in a bordered frame, and centres the frame on a dimmed
 * full-screen backdrop. ShowPopup passes that backdrop to the base layout so it fills the parent.
 * Title, ViewPopup and the two size fields are read only while the layout is built, so set them
 * before calling ShowPopup. Tapping the backdrop or the close image calls ClosePopup.
 */
using Acr.UserDialogs;
using System;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseBorderFrame;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseImage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Xamarin.Forms;
using XLabs.Forms.Controls;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UsePopup
{
    public class UsePopup : PopupLayout
    {
        /// <summary>
        /// These controls are recreated on every GetLayoutPopup call, so each showing gets fresh
        /// instances and a fresh Clicked subscription.
        /// </summary>
        UseImage.UseImage imgBtnFechar;
        UseLabel.UseLabel lbTitulo;
        RelativeLayout modalLayout;

        public string Title { get; set; }
        public View ViewPopup { get; set; }

        /// <summary>
        /// Frame size in device-independent units. It is used both as the frame's size request and
        /// in the width and height constraints inside the relative layout.
        /// </summary>
        public int PopupWidthRequest = 260;
        public int PopupHeightRequest = 400;

        public UsePopup()
        {
        }
        /// <summary>
        /// ViewPopup must be set before this runs, because its colour and opacity are assigned
        /// directly and a null view throws NullReferenceException.
        /// </summary>
        public View GetLayoutPopup()
        {
            lbTitulo = new UseLabel.UseLabel { 
                Text = this.Title, 
                HorizontalOptions = LayoutOptions.FillAndExpand, 
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = VariaveisTheme.CorTheme,
                TextColor = VariaveisTheme.CorTextNavigationBar,
                XAlign = TextAlignment.Center,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label))
            };

            imgBtnFechar = new UseImage.UseImage(true)
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Source = "ImgRemoverBranco",
                HeightRequest = 20, 
                WidthRequest = 20, 
            };
            imgBtnFechar.Clicked += imgBtnFechar_Clicked;

            // Matches the inner stack background, so the content area stays opaque while the
            // backdrop behind it is translucent.
            ViewPopup.BackgroundColor = VariaveisTheme.BackgroundViewColor;
            ViewPopup.Opacity = 1;

            var stackLayoutPopup = new UseBorderFrame.UseBorderFrame
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = this.PopupWidthRequest,
                HeightRequest = this.PopupHeightRequest,
                BackgroundColor = VariaveisTheme.CorTheme,
                Padding = 3,

                Content = new StackLayout{
                    BackgroundColor = VariaveisTheme.BackgroundViewColor,
                    Children =
                    {
                        new StackLayout
                        {
                            // The title bar uses the theme colour, and the frame's 3-unit padding
                            // shows the same colour as a border around the content.
                            BackgroundColor = VariaveisTheme.CorTheme,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            VerticalOptions = LayoutOptions.Start,
                            Orientation = StackOrientation.Horizontal,
                            Padding = 3,
                            Children = {lbTitulo, imgBtnFechar}
                        },
                        ViewPopup
                    }
                }
            };

            // Black at 0.7 alpha dims the page underneath. InputTransparent false keeps taps from
            // passing through to that page.
            modalLayout = new RelativeLayout
            {
                BackgroundColor = Color.FromRgba(0, 0, 0, 0.7),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                InputTransparent = false,
                GestureRecognizers = 
                { 
                    new TapGestureRecognizer() 
                }
            };

            //Click fora la layout
            TapGestureRecognizer tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += tapGestureRelativeLayout_Tapped;
            modalLayout.GestureRecognizers.Add(tapGesture);

            // The X constraint centres the frame. Before the frame is measured its Width is -1, so
            // WidthRequest is used instead. For example, a parent 360 wide and a request of 260
            // gives x = 180 - 130 = 50.
            modalLayout.Children.Add(
               stackLayoutPopup,
               Constraint.RelativeToParent((parent) => parent.Width / 2 - ((stackLayoutPopup.Width == -1) ? stackLayoutPopup.WidthRequest : stackLayoutPopup.Width) / 2),
               Constraint.RelativeToParent((parent) => parent.Height / 2 - ((stackLayoutPopup.Height == -1) ? stackLayoutPopup.HeightRequest : stackLayoutPopup.Height) / 2),
               Constraint.RelativeToParent((parent) => { return this.PopupWidthRequest; }),
               Constraint.RelativeToParent((parent) => { return this.PopupHeightRequest; })
            );

            return modalLayout;
        }

        private void tapGestureRelativeLayout_Tapped(object sender, EventArgs e)
        {
            this.ClosePopup();
        }

        private void imgBtnFechar_Clicked(object sender, EventArgs e)
        {
            this.ClosePopup();
        }

        public void ShowPopup()
        {
            // Calling this while a popup is already active does nothing, so popups are never
            // stacked.
            if (!this.IsPopupActive)
            {
                // The backdrop is anchored at 0,0 and spans the parent's full width and height,
                // covering the whole layout.
                this.ShowPopup(GetLayoutPopup(), Constraint.RelativeToParent((parent) => { return 0; }), Constraint.RelativeToParent((parent) => { return 0; }),
                    Constraint.RelativeToParent((parent) => parent.Width),
                       Constraint.RelativeToParent((parent) => parent.Height)
                );
            }
        }

        public void ClosePopup()
        {
            // The base PopupLayout does the hiding. The built layout is not reused, and the next
            // ShowPopup builds a new one.
            this.DismissPopup();
        }

    }
}
