/*
 * Supplies the app's shared Xamarin.Forms styles as static properties. Each getter builds and
 * returns a new Style object every time it is read, so two reads never hand back the same
 * instance. Label, entry, button and image styles target the project's UseLabel, UseEntry,
 * UseButton and UseImage components, while the layout styles target StackLayout and Grid. Every
 * font size comes from Utils.FontSize, and colors are read from VariaveisTheme at the moment the
 * getter runs. The class keeps no state of its own, so the properties can be read in any order.
 */
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Utils
{
    using View = Xamarin.Forms.View;
    public static class ThemeStyle
    {
        /// <summary>
        /// Default label style: it stretches across its slot and claims spare width in a
        /// StackLayout, fills its vertical slot, uses the platform's Small size and wraps long text
        /// at word boundaries. It is the only style here that sets LineBreakMode, so every other
        /// label style keeps the control's own default.
        /// </summary>
        public static Style lbPadrao
        {
            get
            {
                return new Style(typeof(Componentes.UseLabel.UseLabel))
                {
                    Setters =
                    {
                        new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                        new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Fill },
                        new Setter { Property = Label.FontSizeProperty, Value = Utils.FontSize(NamedSize.Small) },
                        new Setter { Property = Label.LineBreakModeProperty, Value = LineBreakMode.WordWrap }
                    }
                };
            }
        }

        /// <summary>
        /// Same size and vertical fill as lbPadrao, but without word wrap. The label aligns at the
        /// start and takes only the text's width while still reserving the extra space, so in a
        /// horizontal StackLayout a later sibling is pushed toward the far side.
        /// </summary>
        public static Style lbPadraoStartExpand
        {
            get
            {
                return new Style(typeof(Componentes.UseLabel.UseLabel))
                {
                    Setters =
                    {
                        new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.StartAndExpand },
                        new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Fill },
                        new Setter { Property = Label.FontSizeProperty, Value = Utils.FontSize(NamedSize.Small) }
                    }
                };
            }
        }

        /// <summary>
        /// Adds italic text to the layout and size of lbPadraoStartExpand. Nothing links the two
        /// properties, so a change to their shared setters has to be made in both.
        /// </summary>
        public static Style lbPadraoStartExpandItalico
        {
            get
            {
                return new Style(typeof(Componentes.UseLabel.UseLabel))
                {
                    Setters =
                    {
                        new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.StartAndExpand },
                        new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Fill },
                        new Setter { Property = Label.FontSizeProperty, Value = Utils.FontSize(NamedSize.Small) },
                        new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Italic }
                    }
                };
            }
        }

        /// <summary>
        /// Title label in bold at the Small size, aligned to the start on both axes. In a taller
        /// row the text therefore sits at the top instead of filling the height as the other label
        /// styles do.
        /// </summary>
        public static Style lbTitle
        {
            get
            {
                return new Style(typeof(Componentes.UseLabel.UseLabel))
                {
                    Setters =
                    {
                        new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.StartAndExpand },
                        new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Start },
                        new Setter { Property = Label.FontSizeProperty, Value = Utils.FontSize(NamedSize.Small) },
                        new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold }
                    }
                };
            }
        }

        /// <summary>
        /// Link label: the only label style that sets a color and the only one at the Medium size.
        /// The color is whatever VariaveisTheme.CorTheme holds when the getter runs, so a theme
        /// change reaches only styles fetched afterwards.
        /// </summary>
        public static Style LbLink
        {
            get
            {
                return new Style(typeof(Componentes.UseLabel.UseLabel))
                {
                    Setters =
                    {
                        new Setter { Property = Label.TextColorProperty, Value = VariaveisTheme.CorTheme },
                        new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.StartAndExpand },
                        new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Fill },
                        new Setter { Property = Label.FontSizeProperty, Value = Utils.FontSize(NamedSize.Medium) },
                        new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Italic }
                    }
                };
            }
        }

        /// <summary>
        /// Mirror of lbPadraoStartExpand aligned to the end, for values placed at the trailing edge
        /// of a horizontal row while still absorbing the leftover space.
        /// </summary>
        public static Style lbPadraoEndExpand
        {
            get
            {
                return new Style(typeof(Componentes.UseLabel.UseLabel))
                {
                    Setters =
                    {
                        new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.EndAndExpand },
                        new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Fill },
                        new Setter { Property = Label.FontSizeProperty, Value = Utils.FontSize(NamedSize.Small) }
                    }
                };
            }
        }

        /// <summary>
        /// Horizontally this uses FillAndExpand, not StartAndExpand, so the entry stretches across
        /// the whole available width. Vertically it keeps its natural height at the top of its
        /// slot.
        /// </summary>
        public static Style entryStartExpand
        {
            get
            {
                return new Style(typeof(Componentes.UseEntry.UseEntry))
                {
                    Setters =
                    {
                        new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                        new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Start }
                    }
                };
            }
        }

        /// <summary>
        /// Button that fills whatever space its parent assigns on both axes without claiming any
        /// extra. It differs from btnFillExpand only in that btnFillExpand expands horizontally.
        /// </summary>
        public static Style btnFillFill
        {
            get
            {
                return new Style(typeof(Componentes.UseButton.UseButton))
                {
                    Setters =
                    {
                        new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Fill },
                        new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Fill }
                    }
                };
            }
        }

        /// <summary>
        /// Use this when the button should absorb leftover width in a horizontal StackLayout,
        /// splitting the row's spare width with any other expanding children.
        /// </summary>
        public static Style btnFillExpand
        {
            get
            {
                return new Style(typeof(Componentes.UseButton.UseButton))
                {
                    Setters =
                    {
                        new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Fill },
                        new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand }
                    }
                };
            }
        }

        /// <summary>
        /// Action button held at the end of its row with a requested width of 80, so its requested
        /// size is the same whatever its text.
        /// </summary>
        public static Style btnSalvarEnd
        {
            get
            {
                return new Style(typeof(Componentes.UseButton.UseButton))
                {
                    Setters =
                    {
                        new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Fill },
                        new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.End },
                        new Setter { Property = VisualElement.WidthRequestProperty, Value = 80 }
                    }
                };
            }
        }

        /// <summary>
        /// Image centered horizontally and stretched vertically. AspectFit scales the picture to
        /// fit inside those bounds without cropping, so a wide image leaves empty bands above and
        /// below it.
        /// </summary>
        public static Style imgPadrao
        {
            get
            {
                return new Style(typeof(Componentes.UseImage.UseImage))
                {
                    Setters =
                    {
                        new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.CenterAndExpand },
                        new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                        new Setter { Property = Image.AspectProperty, Value = Aspect.AspectFit }
                    }
                };
            }
        }

        /// <summary>
        /// Image aligned to the trailing edge and centered vertically, for icons at the end of a
        /// row. AspectFit again scales without cropping.
        /// </summary>
        public static Style imgPadraoEnd
        {
            get
            {
                return new Style(typeof(Componentes.UseImage.UseImage))
                {
                    Setters =
                    {
                        new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.EndAndExpand },
                        new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand },
                        new Setter { Property = Image.AspectProperty, Value = Aspect.AspectFit }
                    }
                };
            }
        }

        /// <summary>
        /// Title bar container. Thickness takes left, top, right and bottom in that order, so the
        /// padding is 8 at the sides and 10 above and below. It spans the full width, aligns to the
        /// top and takes its background from VariaveisTheme.BackgroundTitleViewColor when the
        /// getter runs.
        /// </summary>
        public static Style stackTitle
        {
            get
            {
                return new Style(typeof(StackLayout))
                {
                    Setters =
                    {
                        new Setter { Property = Layout.PaddingProperty, Value = new Thickness(8, 10, 8, 10) },
                        new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                        new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Start },
                        new Setter { Property = VisualElement.BackgroundColorProperty, Value = VariaveisTheme.BackgroundTitleViewColor }
                    }
                };
            }
        }

        /// <summary>
        /// Plain content container that claims all spare space on both axes. Its setters are
        /// identical to StackPadraoFull, but the two are maintained separately, so an edit to one
        /// does not reach the other.
        /// </summary>
        public static Style StackContent
        {
            get
            {
                return new Style(typeof(StackLayout))
                {
                    Setters =
                    {
                        new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                        new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.FillAndExpand }
                    }
                };
            }
        }

        /// <summary>
        /// StackContent plus a padding setter with the value 10, placed before the layout options.
        /// </summary>
        public static Style StackContentPadding
        {
            get
            {
                return new Style(typeof(StackLayout))
                {
                    Setters =
                    {
                        new Setter { Property = Layout.PaddingProperty, Value = 10 },
                        new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                        new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.FillAndExpand }
                    }
                };
            }
        }

        /// <summary>
        /// Like StackContentPadding, but vertically it fills only its assigned slot instead of
        /// expanding, so it does not take leftover height from a parent StackLayout.
        /// </summary>
        public static Style StackContentFillPadding
        {
            get
            {
                return new Style(typeof(StackLayout))
                {
                    Setters =
                    {
                        new Setter { Property = Layout.PaddingProperty, Value = 10 },
                        new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                        new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Fill }
                    }
                };
            }
        }

        /// <summary>
        /// StackContentFillPadding without the padding: it expands horizontally and fills, without
        /// expanding, vertically.
        /// </summary>
        public static Style StackPadraoExpandFill
        {
            get
            {
                return new Style(typeof(StackLayout))
                {
                    Setters =
                    {
                        new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                        new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Fill }
                    }
                };
            }
        }

        /// <summary>
        /// Full-size stack with the same setter list as StackContent.
        /// </summary>
        public static Style StackPadraoFull
        {
            get
            {
                return new Style(typeof(StackLayout))
                {
                    Setters =
                    {
                        new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                        new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.FillAndExpand }
                    }
                };
            }
        }

        /// <summary>
        /// Grid counterpart of StackPadraoFull, using the same FillAndExpand pair on both axes.
        /// </summary>
        public static Style GridFull
        {
            get
            {
                return new Style(typeof(Grid))
                {
                    Setters =
                    {
                        new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                        new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.FillAndExpand }
                    }
                };
            }
        }
    }
}
