using System;
using Android.Content;
using Seldavio.E2.Comercial.AV.Mobile.Droid.Renderer;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseSearchField;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;


[assembly: ExportRenderer(typeof(UseSearchFieldEntry), typeof(UseSearchFieldRenderer))]

namespace Seldavio.E2.Comercial.AV.Mobile.Droid.Renderer
{
    /// <summary>
    /// Search field renderersss
    /// </summary>
    public class UseSearchFieldRenderer : UseEntryRender
    {

        public UseSearchFieldRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {

            base.OnElementChanged(e);
            if (e.NewElement != null)
            {

                /*SearchField COM A SETINHA*/
                Control.SetCompoundDrawablesWithIntrinsicBounds(0, 0, Resource.Drawable.icon_setinha_down, 0);

                //ADICIONANDO O OnClick TAMBEM PARA O EDIT TEXT :D
                Control.Click -= Control_Click;
                Control.Click += Control_Click;
                //DESATIVANDO O PODER EDITAR DO EDIT TEXT :D
                Control.InputType = Android.Text.InputTypes.Null;
                Control.Focusable = false;

            }
            else if (e.OldElement != null)
            {
                // Unhooks the tap handler when the element is detached.
                Control.Click -= Control_Click;
            }
        }

        /// <summary>
        /// Evento para OnClick
        /// </summary>
        private void Control_Click(object sender, EventArgs e)
        {
            /*EVENTO PARA O CLICK DO EDIT TEXT :D*/
            var searchField = this.Element as UseSearchFieldEntry;
            // Element must be a UseSearchFieldEntry.
            searchField.TouchDown();
        }
    }
}
