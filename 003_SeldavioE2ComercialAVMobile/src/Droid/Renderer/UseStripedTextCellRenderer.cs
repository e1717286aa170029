/*
 * Gives TextCell rows in a ListView alternating backgrounds. Items at even positions in
 * ItemsSource get CorViewCell1, and odd ones get CorViewCell2.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Views;
using Seldavio.E2.Comercial.AV.Mobile.Droid.Renderer;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using View = Android.Views.View;

[assembly:ExportRenderer(typeof(Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseStripedTextCell.UseStripedTextCell), typeof(UseStripedTextCellRenderer))]

namespace Seldavio.E2.Comercial.AV.Mobile.Droid.Renderer
{
    /// <summary>
    /// Text cell rendererssss
    /// </summary>
    public class UseStripedTextCellRenderer : TextCellRenderer
    {

        /// <summary>
        /// Holds the most recently built cell view; it is reassigned on every call.
        /// </summary>
        private View cell;

        protected override View GetCellCore(Cell item, View convertView, ViewGroup parent, Context context)
        {
            cell = base.GetCellCore(item, convertView, parent, context);

            // The position comes from a linear IndexOf of the cell's BindingContext over a fresh
            // list. Duplicate items share the first match's color, and a missing item gives -1,
            // whose -1 % 2 picks the odd color.
            Color backgroundColor = ((ListView)item.Parent).ItemsSource.OfType<object>().ToList().IndexOf(item.BindingContext) % 2 == 0 ? VariaveisTheme.CorViewCell1 : VariaveisTheme.CorViewCell2;
            cell.SetBackgroundColor(backgroundColor.ToAndroid());

            return cell;
        }

    }
}
