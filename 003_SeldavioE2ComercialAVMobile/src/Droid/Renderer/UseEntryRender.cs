/*
 * Ties a UseEntry to its Android control. It applies font size, border tint and hint colour, sets
 * the keyboard action key to Next when a NextComponent exists and to Done otherwise, and calls
 * NextFocus when that key is pressed. A TextChanged handler first cuts text to MaxLength. When
 * ValidInput holds a pattern, the handler then removes just-typed characters that make the text
 * fail it. The renderer listens to NextComponentChanged on the attached entry so the action key
 * follows later changes, and it unhooks from the old entry when a new one is attached.
 */
using System;
using Android.Content;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AndroidWidget = Android.Widget;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseEntry;
using AndroidText = Android.Text;
using System.Text.RegularExpressions;

[assembly: ExportRenderer(typeof(UseEntry), typeof(Seldavio.E2.Comercial.AV.Mobile.Droid.Renderer.UseEntryRender))]

namespace Seldavio.E2.Comercial.AV.Mobile.Droid.Renderer
{
    public class UseEntryRender :  EntryRenderer
    {
        /// <summary>
        /// The entry attached last; the control handlers read MaxLength, ValidInput and
        /// NextComponent from it.
        /// </summary>
        UseEntry entry;

        public UseEntryRender(Context context) : base(context)
        {
        }


        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement is UseEntry antigo)
                antigo.NextComponentChanged -= entry_NextComponentChanged;

            if(Control != null)
            {
                if(e.NewElement != null)
                {
                    this.entry = e.NewElement as UseEntry;

                    Control.TextSize = (float)Device.GetNamedSize(entry.FontSize, e.NewElement);
                    Control.Background.SetColorFilter(entry.BorderColor.ToAndroid(), Android.Graphics.PorterDuff.Mode.SrcAtop);
                    
                    if(entry.PlaceHolderTextColor != Color.Default)
                    {
                        Control.SetHintTextColor(entry.PlaceHolderTextColor.ToAndroid());
                    }

                    Control.ImeOptions = this.entry.NextComponent != null ?
                                            Android.Views.InputMethods.ImeAction.Next :
                                            Android.Views.InputMethods.ImeAction.Done;

                    // Removing each handler before adding it keeps it attached only once, even if
                    // this runs again for the same control.
                    Control.EditorAction -= Control_EditorAction;
                    Control.TextChanged -= Control_TextChanged;
                    Control.EditorAction += Control_EditorAction;
                    Control.TextChanged += Control_TextChanged;

                    entry.NextComponentChanged += entry_NextComponentChanged;
                }
            }
        }

        void entry_NextComponentChanged(object sender, EventArgs e)
        {
            Control.ImeOptions = this.entry.NextComponent != null ?
                                            Android.Views.InputMethods.ImeAction.Next :
                                            Android.Views.InputMethods.ImeAction.Done;
        }

        void Control_EditorAction(object sender, AndroidWidget.TextView.EditorActionEventArgs e)
        {
            // Null until an entry has been attached, so an editor action before that does nothing.
            if(this.entry == null)
            {
                return;
            }
            this.entry.NextFocus();
        }

        void Control_TextChanged(object sender, AndroidText.TextChangedEventArgs e)
        {
            // Unhooked while running because writing Control.Text raises TextChanged again;
            // finally hooks it back.
            Control.TextChanged -= Control_TextChanged;
            try
            {
                var Text = e.Text.ToString();

                if (string.IsNullOrEmpty(Text))
                {
                    return;
                }

                // Text over MaxLength is cut and the handler returns, so the cut text is not
                // checked against ValidInput in this call.
                if (Text.Length > this.entry.MaxLength)
                {
                    Text = Text.Substring(0, this.entry.MaxLength);
                    Control.Text = Text;
                    Control.SetSelection(Text.Length);
                    return;
                }

                // An empty ValidInput turns the pattern check off. A new Regex is built on every
                // change, and IsMatch succeeds if the pattern matches anywhere in the text unless
                // the pattern is anchored.
                if (this.entry.ValidInput.Length > 0)
                {
                    var regex = new Regex(this.entry.ValidInput);

                    if (!regex.IsMatch(Text))
                    {
                        if(Text.Length > 0)
                        {
                            // e.Start is where the change began and e.AfterCount how many characters
                            // it inserted, so those are removed and the cursor stays in place. For
                            // example, "ab1" with a letters-only pattern and Start 2 becomes "ab".
                            int cursorPosition = e.Start;
                            Control.Text = Text.Remove(cursorPosition, e.AfterCount);
                            Control.SetSelection(cursorPosition);
                        }
                    }
                }
            }
            finally
            {
                Control.TextChanged += Control_TextChanged;
            }
        }
    }
}
