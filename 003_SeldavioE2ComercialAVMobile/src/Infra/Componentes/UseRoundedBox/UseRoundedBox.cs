/*
 * Adds a bindable double CornerRadius to a BoxView, defaulting to 0.0; this class only stores the
 * value and draws nothing with it.
 */
namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseRoundedBox
{
    using Xamarin.Forms;

    public class UseRoundedBox : BoxView
    {
        /// <summary>
        /// The default is written as 0.0 so it matches the declared double type.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create("CornerRadius", typeof(double), typeof(UseRoundedBox), 0.0);

        public double CornerRadius
        {
            get { return (double)GetValue(CornerRadiusProperty); }
            set {
                SetValue(CornerRadiusProperty, value);

            }
        }    
        
        public UseRoundedBox()
        {
        }
    }
}
