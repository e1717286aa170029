/*
 * Shows the details of one scheduled outage from a DTO: the date and time window, the municipality
 * and the district in a two-column grid, followed by a searchable list of affected streets. The
 * constructor stores the parent view, the DTO and the client flag before calling initComponent,
 * because initComponent reads all three. Typing in the entry replaces the list's ItemsSource with
 * a filtered copy of desligamento.Ruas, and clearing the entry restores the original collection.
 * ModeloDesligamentoProgViewCell draws each street and uses a nested converter to bold the streets
 * whose RuaUc is true. The "view all" link hands reloading back to the parent view.
 */
using System;
using System.Linq;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseContentPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseEntry;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseImage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLine;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseListView;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseStripedViewCell;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTitle;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes.DTO;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.View.DesligamentoProgramado
{
    public class ModeloDesligamentoProgView : UseContentPage
    {
        private UseLabel lbData, lbDataValor, lbRegiao, lbRegiaoValor, lbBairro, lbBairroValor, lbTitleRuas, lbCarregaTodos;
        private UseEntry entryRuas; 
        private UseListView listViewDesligamentos;
        private Grid gridDados;
        /// <summary>
        /// This DTO supplies every value shown. Its Ruas collection is the unfiltered source that
        /// the search restores when the entry is emptied.
        /// </summary>
        private DesligProgramadoMobileDTO desligamento;
        private DesligamentoProgramadoView parentView;
        private bool cliente;

        /// <summary>
        /// The parent is used only to read EstaExibindoTodos and to call CarregaDesligamentos. The
        /// _cliente flag also selects the title type.
        /// </summary>
        public ModeloDesligamentoProgView(DesligamentoProgramadoView parent, DesligProgramadoMobileDTO dto, bool _cliente = true) : base(TipoTitulo.Personalizado)
        {
            // These assignments must stay ahead of initComponent. If they were moved after it,
            // reading desligamento.DataInicio or parentView.EstaExibindoTodos would throw
            // NullReferenceException.
            parentView = parent;
            desligamento = dto;
            cliente = _cliente;

            if (_cliente)
            {
                SetTipoTitle(TipoTitulo.ApelidoUC);
            }
            else
            {
                SetTipoTitle(TipoTitulo.NomeCoop);
            }


            initComponent();

            this.Padding = 0;
            var stackContent = new StackLayout
            {
                Style = ThemeStyle.StackContent,
                Children =
                {
                    new UseTitle("Desligamentos programados"),
                    new StackLayout
                    {
                        Style = ThemeStyle.StackContentPadding,
                        Children =
                        {
                            lbCarregaTodos,
                            gridDados,
                            new UseLine(),
                            lbTitleRuas,
                            entryRuas,
                            listViewDesligamentos
                        }
                    }
                }
            };

            this.Content = stackContent;
        }

        void initComponent()
        {
            lbData = new UseLabel
            {
                Style = ThemeStyle.lbPadraoStartExpand,
                Text = "Data"
            };

            // The text follows the pattern "dd/MM/yyyy HH:mm - HH:mm". It shows only the start
            // date, and only the time of DataFinal.
            lbDataValor = new UseLabel
            {
                Style = ThemeStyle.lbPadraoStartExpand,
                FontAttributes = FontAttributes.Italic,
                Text = string.Format("{0} {1} - {2}", desligamento.DataInicio.ToString("dd/MM/yyyy"), desligamento.DataInicio.ToString("HH:mm"), desligamento.DataFinal.ToString("HH:mm"))
            };

            lbRegiao = new UseLabel
            {
                Style = ThemeStyle.lbPadraoStartExpand,
                Text = "Município"
            };

            lbRegiaoValor = new UseLabel
            {
                Style = ThemeStyle.lbPadraoStartExpand,
                FontAttributes = FontAttributes.Bold | FontAttributes.Italic,
                Text = desligamento.Regiao
            };

            lbBairro = new UseLabel
            {
                Style = ThemeStyle.lbPadraoStartExpand,
                Text = "Bairro"
            };

            lbBairroValor = new UseLabel
            {
                Style = ThemeStyle.lbPadraoStartExpand,
                FontAttributes = FontAttributes.Bold | FontAttributes.Italic,
                Text = desligamento.Bairro
            };

            lbTitleRuas = new UseLabel
            {
                Style = ThemeStyle.lbTitle,
                Text = "Ruas atingidas"
            };

            entryRuas = new UseEntry
            {
                Style = ThemeStyle.entryStartExpand,
                Placeholder = "Digite a rua que deseja pesquisar",
            };
            entryRuas.TextChanged += entryRuas_TextChanged;

            listViewDesligamentos = new UseListView()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemsSource = desligamento.Ruas,
                ItemTemplate = new DataTemplate(typeof(ModeloDesligamentoProgViewCell))
            };
            listViewDesligamentos.ItemSelected += UseListView_ItemSelected;

            lbCarregaTodos = new UseLabel
            {
                Style = ThemeStyle.LbLink,
                TextColor = VariaveisTheme.CorTheme,
                FontSize = Utils.FontSize(NamedSize.Small),
                Text = "Visualizar todos os desligamentos",
                IsVisible =  false
            };

            // The link is shown only to clients, and only while the parent is not already showing
            // all outages.
            if (cliente && !parentView.EstaExibindoTodos)
            {
                lbCarregaTodos.IsVisible = true;
            }
            
            lbCarregaTodos.Clicked += lbCarregaTodos_Clicked;

            // The 3:7 star columns split the width 30/70 between captions and values; for example,
            // 300 units become 90 and 210. The three label pairs fill rows 0 to 2.
            gridDados = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(7, GridUnitType.Star) },
                }
            };

            gridDados.Children.Add(lbData, 0, 0);
            gridDados.Children.Add(lbDataValor, 1, 0);
            gridDados.Children.Add(lbRegiao, 0, 1);
            gridDados.Children.Add(lbRegiaoValor, 1, 1);
            gridDados.Children.Add(lbBairro, 0, 2);
            gridDados.Children.Add(lbBairroValor, 1, 2);
        }

        /// <summary>
        /// The street name and the typed text are both trimmed, lowercased and passed through
        /// Utils.RemoveAcentos before a substring Contains check, so typing " RUA " matches "Rua
        /// das Flores". Each keystroke builds a new list with ToList. Whitespace-only input is not
        /// empty, but it trims to "", and Contains("") is true for every street, so all streets
        /// come back as a filtered copy.
        /// </summary>
        void entryRuas_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(entryRuas.Text))
            {
                listViewDesligamentos.ItemsSource = desligamento.Ruas.Where(x => Utils.RemoveAcentos(x.NomeRua.Trim().ToLower()).Contains(Utils.RemoveAcentos(entryRuas.Text.Trim().ToLower()))).ToList();
                return;
            }

            listViewDesligamentos.ItemsSource = desligamento.Ruas;
        }

        /// <summary>
        /// Setting SelectedItem to null clears the highlight. That change raises ItemSelected again
        /// with a null item, and the early return stops it from looping.
        /// </summary>
        void UseListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }

            (sender as UseListView).SelectedItem = null;
        }

        void lbCarregaTodos_Clicked(object sender, EventArgs e)
        {
            this.parentView.CarregaDesligamentos();
        }
    }

    public class ModeloDesligamentoProgViewCell : UseStripedViewCell
    {
        private UseLabel lbNomeRua;

        public ModeloDesligamentoProgViewCell() : base()
        {
            initComponent();
            // The single name label is the entire content of each striped cell.
            base.View = lbNomeRua;
        }

        void initComponent()
        {
            lbNomeRua = new UseLabel
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = Utils.FontSize(NamedSize.Small)
            };
            lbNomeRua.SetBinding(Label.TextProperty, "NomeRua");
            // RuaUc is bound to FontAttributes through the converter, so matching streets render
            // in bold and all others render normally.
            lbNomeRua.SetBinding(Label.FontAttributesProperty, "RuaUc", converter: new BooleanFontAttributesConverter());
        }

        

        /// <summary>
        /// The converter returns None for null, Bold for true and None for false. A non-null value
        /// that is not a bool throws InvalidCastException at the cast.
        /// </summary>
        private class BooleanFontAttributesConverter : IValueConverter
        {
            

            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                if (value == null)
                    return FontAttributes.None;

                bool negrito = (bool)value;
                if (negrito)
                    return FontAttributes.Bold;

                return FontAttributes.None;
            } 
            
            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return false;
            }
        }
    }
}
