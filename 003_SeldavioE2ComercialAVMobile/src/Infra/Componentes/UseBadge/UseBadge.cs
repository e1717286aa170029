using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseBadge
{
    /// <summary>
    /// A rounded box of BoxColor with Text over it. It is size high and widens with the length of
    /// the text; with no text only the box shows.
    /// </summary>
    public class UseBadge : Grid
    {
        private readonly UseRoundedBox.UseRoundedBox box;
        private readonly Label label;

        public Color BoxColor
        {
            get => box.Color;
            set => box.Color = value;
        }

        public string Text
        {
            get => label.Text;
            set => label.Text = value;
        }

        public UseBadge(double fontSize, double size)
        {
            HeightRequest = size;

            box = new UseRoundedBox.UseRoundedBox { CornerRadius = size / 2 };

            label = new Label
            {
                FontSize = fontSize,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            label.SetBinding(IsVisibleProperty, new Binding("Text", source: label, converter: new BadgeVisibleValueConverter()));
            SetBinding(WidthRequestProperty, new Binding("Text", source: label, converter: new BadgeWidthConverter(size)));

            Children.Add(box);
            Children.Add(label);
        }
    }
}
