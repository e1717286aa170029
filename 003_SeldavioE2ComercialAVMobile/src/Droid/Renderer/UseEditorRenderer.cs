/*
 * Makes a UseEditor on Android show its placeholder and colours and keep its text within
 * MaxLength. Setup happens only when an element is attached and a control exists. After that, a
 * TextChanged handler cuts any text beyond MaxLength and puts the cursor at the end.
 */
using Android.Content;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseEditor;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AndroidText = Android.Text;

[assembly: ExportRenderer(typeof(UseEditor), typeof(Seldavio.E2.Comercial.AV.Mobile.Droid.Renderer.UseEditorRenderer))]

namespace Seldavio.E2.Comercial.AV.Mobile.Droid.Renderer
{
    public class UseEditorRenderer : EditorRenderer
    {
        UseEditor editor;

        public UseEditorRenderer(Context context) : base(context)
        {
           
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                if(e.NewElement != null)
                {
                    this.editor = e.NewElement as UseEditor;

                    Control.Hint = editor.PlaceHolder;
                    Control.SetTextColor(editor.TextColor.ToAndroid());
                    if (editor.PlaceHolderTextColor != Color.Default)
                    {
                        Control.SetHintTextColor(editor.PlaceHolderTextColor.ToAndroid());
                    }
                    Control.TextChanged += Control_TextChanged;
                    // NoExtractUi is an input-method flag, cast to ImeAction so it can be assigned
                    // here. It keeps the keyboard from opening its full-screen extract editor in
                    // landscape.
                    Control.ImeOptions = (Android.Views.InputMethods.ImeAction)Android.Views.InputMethods.ImeFlags.NoExtractUi;
                }
            }
        }

        void Control_TextChanged(object sender, AndroidText.TextChangedEventArgs e)
        {
            // The handler unhooks itself while it runs, because setting Control.Text below raises
            // TextChanged again; the finally block hooks it back even after the early return.
            Control.TextChanged -= Control_TextChanged;
            try
            {
                var Text = e.Text.ToString();

                if (string.IsNullOrEmpty(Text))
                {
                    return;
                }

                // Only text over MaxLength is cut. For example, with MaxLength 5, "abcdefg"
                // becomes "abcde".
                if (Text.Length > this.editor.MaxLength)
                {
                    Text = Text.Substring(0, this.editor.MaxLength);
                    Control.Text = Text;
                    // Puts the cursor after the last kept character.
                    Control.SetSelection(Text.Length);
                }
            }
            finally
            {
                Control.TextChanged += Control_TextChanged;
            }
        }
    }
}
