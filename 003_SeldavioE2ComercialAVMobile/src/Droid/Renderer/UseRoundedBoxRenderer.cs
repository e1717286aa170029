/*
 * Draws a UseRoundedBox as a filled rounded rectangle in its background color. The renderer
 * redraws whenever the element is attached or its CornerRadius changes.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseRoundedBox;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using BoxView = Xamarin.Forms.BoxView;

[assembly: ExportRenderer(typeof(UseRoundedBox), typeof(Seldavio.E2.Comercial.AV.Mobile.Droid.Renderer.UseRoundedBoxRenderer))]

namespace Seldavio.E2.Comercial.AV.Mobile.Droid.Renderer
{
    class UseRoundedBoxRenderer : global::Xamarin.Forms.Platform.Android.BoxRenderer
    {
        public UseRoundedBoxRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<BoxView> e)
        {
            base.OnElementChanged(e);
            // View groups skip Draw by default; clearing this flag makes Android call the Draw
            // override below.
            SetWillNotDraw(false);
            Invalidate();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Other properties are left to the base; only a CornerRadius change forces a redraw
            // here.
            if (e.PropertyName == UseRoundedBox.CornerRadiusProperty.PropertyName)
            {
                Invalidate();
            }
        }

        public override void Draw(Canvas canvas)
        {
            // Draw does not call the base, so the box shows only what is painted here.
            var box = Element as UseRoundedBox;
            Rect canvasRect = new Rect();
            Paint paint = new Paint
            {
                Color = box.BackgroundColor.ToAndroid(),
                AntiAlias = true
            };
            // 1. Get canvas rectangle
            GetDrawingRect(canvasRect);
            // 2. Calculate corner radius
            float cornerRadius = (float)(canvasRect.Width() / box.Width * box.CornerRadius);
            // 3. Draw rounded rectangle on canvas
            canvas.DrawRoundRect(new RectF(canvasRect), cornerRadius, cornerRadius, paint);
        }
    }
}
