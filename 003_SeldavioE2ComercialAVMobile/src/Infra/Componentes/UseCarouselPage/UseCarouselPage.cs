/*
 * CarouselPage subclass shared by carousel screens. It sets a title from the logged-in context,
 * pager colors and a back button label, and it wraps alert, error and yes/no dialogs. The pager
 * settings are bindable properties with defaults, and the constructor overrides some of them; this
 * class itself only stores them. PageOnAppearing lets screens run code each time the page appears,
 * before the base appearing logic.
 */
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseCarouselPage
{
    public class UseCarouselPage : Xamarin.Forms.CarouselPage
    {

        /// <summary>
        /// The generic Create overloads take a lambda naming the property and a default value; by
        /// default the pager is visible, and the padding is 30 at the bottom until the constructor
        /// resets it to zero.
        /// </summary>
        public static readonly BindableProperty IsPagerVisibleProperty = BindableProperty.Create<UseCarouselPage, bool>(p => p.IsPagerVisible, true);
        public static readonly BindableProperty PagerItemColorProperty = BindableProperty.Create<UseCarouselPage, Color>(p => p.PagerItemColor, Color.Default);
        public static readonly BindableProperty PagerMinimumWidthProperty = BindableProperty.Create<UseCarouselPage, double>(p => p.PagerMinimumWidth, 0.0);
        public static readonly BindableProperty PagerPaddingProperty = BindableProperty.Create<UseCarouselPage, Thickness>(p => p.PagerPadding, new Thickness(0,0,0,30));
        public static readonly BindableProperty PagerXAlignProperty = BindableProperty.Create<UseCarouselPage, TextAlignment>(p => p.PagerXAlign, TextAlignment.Center);
        public static readonly BindableProperty PagerYAlignProperty = BindableProperty.Create<UseCarouselPage, TextAlignment>(p => p.PagerYAlign, TextAlignment.End);
        public static readonly BindableProperty SelectedPagerItemColorProperty = BindableProperty.Create<UseCarouselPage, Color>(p => p.SelectedPagerItemColor, Color.Default);

        public bool IsPagerVisible
        {
            get
            {
                return (bool)GetValue(IsPagerVisibleProperty);
            }
            set
            {
                SetValue(IsPagerVisibleProperty, value);
            }
        }

        public Color PagerItemColor
        {
            get
            {
                return (Color)GetValue(PagerItemColorProperty);
            }
            set
            {
                SetValue(PagerItemColorProperty, value);
            }
        }

        public double PagerMinimumWidth
        {
            get
            {
                return (System.Double)GetValue(PagerMinimumWidthProperty);
            }
            // The setter is internal, so code outside this assembly can only read the minimum
            // width, which defaults to 0.0.
            internal set
            {
                SetValue(PagerMinimumWidthProperty, value);
            }
        }

        public Thickness PagerPadding
        {
            get
            {
                return (Thickness)GetValue(PagerPaddingProperty);
            }
            set
            {
                SetValue(PagerPaddingProperty, value);
            }
        }

        public TextAlignment PagerXAlign
        {
            get
            {
                return (TextAlignment)GetValue(PagerXAlignProperty);
            }
            set
            {
                SetValue(PagerXAlignProperty, value);
            }
        }

        public TextAlignment PagerYAlign
        {
            get
            {
                return (TextAlignment)GetValue(PagerYAlignProperty);
            }
            set
            {
                SetValue(PagerYAlignProperty, value);
            }
        }

        public Color SelectedPagerItemColor
        {
            get
            {
                return (Color)GetValue(SelectedPagerItemColorProperty);
            }
            set
            {
                SetValue(SelectedPagerItemColorProperty, value);
            }
        }

        /// <summary>
        /// A plain auto-property rather than a bindable one; the constructor sets it to false and
        /// nothing in this class reads it.
        /// </summary>
        public bool FixPortrait { get; set; }

        /// <summary>
        /// Raised from OnAppearing with empty arguments each time the page appears.
        /// </summary>
        public event System.EventHandler PageOnAppearing;

        public UseCarouselPage(TipoTitulo tpTitulo)
        {
            // The title is set first from the chosen type; SetTipoTitle can be called again later
            // to refresh it.
            SetTipoTitle(tpTitulo);

            FixPortrait = false;

            PagerPadding = new Thickness(0, 0, 0, 0);
            SelectedPagerItemColor = VariaveisTheme.CorTheme;
            // Unselected pager items use a medium gray (153, 153, 153), and the selected item uses
            // the theme color.
            PagerItemColor = Color.FromRgb(153, 153, 153);

            // Sets the label of the back button shown on pages pushed on top of this one.
            NavigationPage.SetBackButtonTitle(this, "Voltar");
        }

        protected override void OnAppearing()
        {
            // Subscribers run before the base OnAppearing, and the null check skips the call when
            // nobody has subscribed.
            if (PageOnAppearing != null)
                PageOnAppearing(this, System.EventArgs.Empty);

            base.OnAppearing();
        }

        public void SetTipoTitle(TipoTitulo tpTitulo)
        {
            // Values other than ApelidoUC and NomeCoop leave Title unchanged.
            switch (tpTitulo)
            {
                case TipoTitulo.ApelidoUC:
                    // When no UC is logged in, the title falls back to fixed text instead of
                    // reading through a null reference.
                    if (VariaveisAmbiente.UCLogada != null)
                        Title = string.Format("{0}", VariaveisAmbiente.UCLogada.Login.Apelido);
                    else
                        Title = "Sem UC";
                    break;
                case TipoTitulo.NomeCoop:
                    Title = "COOPERATIVA-D";
                    break;
            }       
        }
        
        public void UseMsgAlert(string msg)
        {
            // Not awaited, so the method returns as soon as the alert is shown.
            DisplayAlert("ATENÇÃO", msg, "OK");
        }

        /// <summary>
        /// Waits until the user dismisses the alert and then always returns true, so callers can
        /// await it before continuing.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> UseMsgAlertAsync(string msg)
        {
            await this.DisplayAlert("ATENÇÃO", msg, "OK");
            return true;
        }

        public void UseMsgError(System.Exception ex)
        {
            // Shows only the exception message, without its type or any inner exceptions.
            DisplayAlert("ATENÇÃO", ex.Message, "Ok");
        }

        public async System.Threading.Tasks.Task<bool> UseMsgErrorAsync(System.Exception ex)
        {
            await DisplayAlert("ATENÇÃO", ex.Message, "Ok");
            return true;
        }

        public async System.Threading.Tasks.Task<bool> UseMsgPergunta(string msg)
        {
            // Returns true when the user taps SIM and false for NÃO.
            return await this.DisplayAlert("PERGUNTA", msg, "SIM", "NÃO");
        }
    }
}
