/*
 * Builds a tappable home-screen tile as a Frame with a title, an icon and, depending on the tile
 * type, either a badge and alert image over the icon or a subtitle beside it. The constructor
 * stores the type and colour, creates every control in initComponent, then arranges them in
 * initLayout according to the type. Taps on the frame are relayed through FireClick to Clicked.
 * Callers later drive the badge and alert through SetBadge and SetAlert.
 */
using System;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseBadge;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseImage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTile
{
    public class UseTileHome : Frame
    {
        private TapGestureRecognizer tapGesture;

        public HomeType TileHomeType;
        private HomeColor tileHomeColor;

        public UseLabel.UseLabel LbTitle;
        public UseLabel.UseLabel LbSubtitle;
        public UseImage.UseImage ImgIcon;
        private UseBadge.UseBadge badge;

        public UseImage.UseImage ImgAlert;

        private StackLayout stackContent;

        public event EventHandler Clicked;
        /// <summary>
        /// Raised by the TileHomeColor setter on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public event EventHandler OnColorChange;
        public HomeColor TileHomeColor
        {
            get => tileHomeColor;
            set
            {
                tileHomeColor = value;
                if (OnColorChange != null) OnColorChange(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// TileHomeType must be stored before initComponent and initLayout, because both read it to
        /// choose the title alignment and the arrangement. The colour is assigned here, before any
        /// handler could have been attached, so the OnColorChange it raises reaches no subscriber.
        /// </summary>
        public UseTileHome(HomeType _homeType, HomeColor _homeColor)
        {
            TileHomeType = _homeType;
            TileHomeColor = _homeColor;

            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;
            Padding = 5;

            HasShadow = false;

            initComponent();
            initLayout();

            tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += tapGesture_Tapped;
            GestureRecognizers.Add(tapGesture);
        }

        void tapGesture_Tapped(object sender, EventArgs e)
        {
           FireClick();
        }

        /// <summary>
        /// Public so code can simulate a tap. It does nothing when no handler is attached or the
        /// frame is disabled.
        /// </summary>
        public void FireClick()
        {
            if (Clicked != null && IsEnabled)
            {
                Clicked(this, EventArgs.Empty);
            }
        }

        private void initComponent()
        {
            stackContent = new StackLayout()
            {
                Style = ThemeStyle.StackContent,
                Orientation = StackOrientation.Vertical
            };

            // Labels and images are InputTransparent so that a tap on them falls through to the
            // frame's own TapGestureRecognizer.
            LbTitle = new UseLabel.UseLabel()
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = Utils.Utils.FontSize(NamedSize.Small),
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                YAlign = TextAlignment.Center,
                TextColor = Color.White,
                InputTransparent = true
            };

            // Full tiles left-align the title under the icon row, and every other type centres it.
            if (TileHomeType == HomeType.Full)
                LbTitle.XAlign = TextAlignment.Start;
            else
                LbTitle.XAlign = TextAlignment.Center;
            

            LbSubtitle = new UseLabel.UseLabel()
            {

                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = Utils.Utils.FontSize(NamedSize.Medium),
                YAlign = TextAlignment.Center,
                XAlign = TextAlignment.Center,
                TextColor = Color.White,
                LineBreakMode = LineBreakMode.WordWrap,
                FontAttributes = FontAttributes.Bold | FontAttributes.Italic,
                InputTransparent = true

            };

            // The icon is 90 units square on tablets and 60 otherwise.
            ImgIcon = new UseImage.UseImage(true)
            {
                Aspect = Aspect.AspectFill,
                HeightRequest = App.IsTablet ? 90 : 60,
                WidthRequest = App.IsTablet ? 90 : 60,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                InputTransparent = true
            };

            ImgAlert = new UseImage.UseImage(true)
            {
                Aspect = Aspect.AspectFill,
                HeightRequest = App.IsTablet ? 33 : 28,
                WidthRequest = App.IsTablet ? 33 : 28,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                InputTransparent = true,
                Source = "iconeAlertTile",
                IsVisible = false
            };

            badge = new UseBadge.UseBadge(
                fontSize: 0.17,
                size: 20
            )
            {
                BoxColor = Cores.vermelho,
                IsVisible = false,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start
            };
        }

        /// <summary>
        /// Any type other than Simple or Full adds nothing, so the tile shows an empty stack.
        /// </summary>
        private void initLayout()
        {
            if (TileHomeType == HomeType.Simple)
                layoutSimple();
            else if (TileHomeType == HomeType.Full)
                layoutFull();

            Content = stackContent;
        }

        private void layoutSimple()
        {
            AbsoluteLayout imgLimit = new AbsoluteLayout()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
            };

            // With only X proportional, an X of 1 pins the badge to the right edge, while a Y of 1
            // is an absolute one-unit offset from the top.
            AbsoluteLayout.SetLayoutFlags(badge, AbsoluteLayoutFlags.XProportional);
            AbsoluteLayout.SetLayoutBounds(badge, new Rectangle(1, 1, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));

            // The alert image takes the same top-right spot as the badge, and SetAlert hides the
            // badge so they don't overlap.
            AbsoluteLayout.SetLayoutFlags(ImgAlert, AbsoluteLayoutFlags.XProportional);
            AbsoluteLayout.SetLayoutBounds(ImgAlert, new Rectangle(1, 1, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));

            AbsoluteLayout.SetLayoutFlags(ImgIcon, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(ImgIcon, new Rectangle(.5, .5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));

            imgLimit.Children.Add(ImgIcon);
            imgLimit.Children.Add(badge);
            // Added last, so the alert is drawn above the icon and the badge.
            imgLimit.Children.Add(ImgAlert);

            stackContent.Children.Add(imgLimit);
            stackContent.Children.Add(LbTitle);


        }

        /// <summary>
        /// Only this layout uses LbSubtitle, and it never adds the badge or the alert image to the
        /// tree. SetBadge and SetAlert still toggle them here, but nothing appears.
        /// </summary>
        private void layoutFull()
        {
            StackLayout stackImgSubtitle = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Style = ThemeStyle.StackPadraoFull,
                Spacing = 10,
                Children = { ImgIcon, LbSubtitle }
                
            };

            stackContent.Padding = new Thickness(10, 0, 0, 0);
            stackContent.Children.Add(stackImgSubtitle);
            stackContent.Children.Add(LbTitle);
        }

        /// <summary>
        /// A null or empty value hides the badge. SetBadge("3") shows "3", and SetBadge("") hides
        /// it again.
        /// </summary>
        public void SetBadge(string value)
        {
            if (String.IsNullOrEmpty(value))
            {
                badge.IsVisible = false;
                return;
            }

            badge.Text = value;
            badge.IsVisible = true;
        }

        /// <summary>
        /// The badge is always hidden first. SetAlert() shows the alert, and SetAlert(false) leaves
        /// both the badge and the alert hidden.
        /// </summary>
        public void SetAlert(bool show = true)
        {
            badge.IsVisible = false;
            if (show)
            {
                ImgAlert.IsVisible = true;
            }
            else
            {
                ImgAlert.IsVisible = false;
            }
        }
    }
}
