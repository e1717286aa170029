/*
 * A searchable picker: touching an enabled UseSearchField<T> opens a modal UseSearchFieldView<T>
 * that lists ItemsSource and filters it as the user types, by substring match on the DisplayMember
 * property. Picking a row writes it to the field's SelectedItem and then closes the modal.
 * SelectedItem is a two-way bindable property whose change callback re-enters its setter, which
 * puts the item's DisplayMember value into the entry's Text and raises SelectedItemChange.
 * DisplayMember must name a public property of the items, because it drives the reflection
 * lookups, the filter and the cell binding path.
 */
namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseSearchField
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Linq.Expressions;

    using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseEntry;
    using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseListView;
    using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseStripedTextCell;
    using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTitle;
    using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
    using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
    using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseButton;
    using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseContentPage;

    using Xamarin.Forms;
    using System.Threading.Tasks;


    /// <summary>
    /// Generic only so ItemsSource and the lookup page are typed; the chosen item is stored as
    /// object in the base entry.
    /// </summary>
    public class UseSearchField<T> : UseSearchFieldEntry
    {
        public List<T> ItemsSource { get; set; }
        public string TituloConsulta { get; set; }

        public UseSearchField() : base() { }

        /// <summary>
        /// Touches on a disabled field are ignored; otherwise the lookup opens without being
        /// awaited, since AbrirTelaConsulta is async void.
        /// </summary>
        public override void TouchDown()
        {
            if (!this.IsEnabled)
                return;

            this.AbrirTelaConsulta();
        }

        private async void AbrirTelaConsulta()
        {
            // ItemsSource must be assigned before a touch, because it is dereferenced here; an
            // empty list shows a warning instead of an empty lookup.
            if (this.ItemsSource.Count == 0)
            {
                await AlertUtils.AlertAsync("Nenhum item para pesquisar.", "ATENÇÃO");
                return;
            }

            // The page receives this field so that a selection made in it can write back here; the
            // push is not animated.
            await Navigation.PushModalAsync(new UseSearchFieldView<T>(this, this.TituloConsulta), false);
            await Task.Delay(200);
        }
    }
    
    public class UseSearchFieldEntry : UseEntry
    {
        /// <summary>
        /// Two-way by default, so a binding on SelectedItem also receives the value picked in the
        /// lookup.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create<UseSearchFieldEntry, object>(o => o.SelectedItem, default(object), BindingMode.TwoWay, null, SelectedItem_OnValuePropertyChanged);

        /// <summary>
        /// Name of a public property on the items, read by reflection for Text and for filtering,
        /// and used as the list cell binding path.
        /// </summary>
        public string DisplayMember { get; set; }

        public event EventHandler SelectedItemChange;
        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set
            {
                // A new value comes back through the callback into this setter, which then finds
                // it equal and sets Text and raises the event once.
                if (!Equals(SelectedItem, value))
                {
                    SetValue(SelectedItemProperty, value);
                    return;
                }

                if (value != null)
                {
                    // Looked up on the runtime type of the selected item; a missing property or a
                    // null value leaves Text empty.
                    PropertyInfo info = this.SelectedItem.GetType().GetProperty(this.DisplayMember);

                    if (info != null && info.GetValue(this.SelectedItem) != null)
                        Text = info.GetValue(this.SelectedItem).ToString();
                    else
                        Text = "";
                }
                else
                    Text = "";

                // Raised after Text is updated, for null and non-null selections alike.
                if (this.SelectedItemChange != null)
                    SelectedItemChange(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// When a binding stores item X, this callback calls the setter with X; Equals then holds,
        /// so Text becomes X's DisplayMember value.
        /// </summary>
        private static void SelectedItem_OnValuePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            (bindable as UseSearchFieldEntry).SelectedItem = newvalue;

        }

        public UseSearchFieldEntry() : base() { }
       
        /// <summary>
        /// Base entries do nothing on touch; UseSearchField&lt;T&gt; overrides this.
        /// </summary>
        public virtual void TouchDown() { }
    }

    /// <summary>
    /// A modal lookup page tied to one field; it reads that field's ItemsSource and DisplayMember
    /// again on every filter change.
    /// </summary>
    public class UseSearchFieldView<T> : UseContentPage
    {
        UseSearchField<T> searchField;
        private UseListView listaRegistros;

        /// <summary>
        /// Builds a page with a custom title holding a filter entry, the list of the field's items
        /// and a Cancel button that closes the modal without changing the selection.
        /// </summary>
        public UseSearchFieldView(UseSearchField<T> _searchField, String tituloConsulta)
            : base(TipoTitulo.Personalizado)
        {
            this.searchField = _searchField;

            UseEntry entryBusca = new UseEntry() 
            {
                Placeholder = "Filtro"
            };
            entryBusca.TextChanged += entryBusca_TextChanged;
            
            // button cancelar
            UseButton btnCancelar = new UseButton()
            {
                HorizontalOptions = LayoutOptions.End,
                Text = "Cancelar",
                WidthRequest = 100,
                Command = new Command(async () => await Navigation.PopModalAsync())
            };
  
            //lista
            listaRegistros = new UseListView()
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    ItemsSource = this.searchField.ItemsSource,
                    ItemTemplate = new DataTemplate(() =>
                    {
                        UseStripedTextCell celula = new UseStripedTextCell() { Detail = null, TextColor = VariaveisTheme.CorLabelTexto };
                        // The binding path is DisplayMember, the same property the filter reads,
                        // so the shown text and the filtered text match.
                        celula.SetBinding(TextCell.TextProperty, this.searchField.DisplayMember);
                        return celula;
                    })
                };

           
            #region layout

            base.Padding = 0;

            StackLayout master = new StackLayout();
            master.Padding = 0;
            master.VerticalOptions = LayoutOptions.FillAndExpand;
            master.HorizontalOptions = LayoutOptions.FillAndExpand;
            master.Children.Add(new UseTitle("Consulta de " + tituloConsulta, false));

            master.Children.Add(new StackLayout()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(10),
                Children =
                {
                    entryBusca,
                    listaRegistros,
                    btnCancelar
                }
            });

            base.Content = master;

            #endregion

            listaRegistros.ItemSelected += listaRegistros_ItemSelected;
        }

        async void listaRegistros_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // A null selection, as when the list selection is cleared, neither changes the field
            // nor closes the page.
            if (e.SelectedItem == null)
                return;
                       
            // Assigned before popping, so the field's Text and event are updated even if closing
            // the modal fails.
            this.searchField.SelectedItem = e.SelectedItem;
            
            try
            {
                // Errors here go to UseMsgError so they do not escape this async void handler.
                await Navigation.PopModalAsync(false);
            }
            catch (Exception ex)
            {
                this.UseMsgError(ex);
            }
        }

        private void entryBusca_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (e.NewTextValue == e.OldTextValue)
                return;

            // An empty filter restores the field's original list instance.
            if (string.IsNullOrEmpty(e.NewTextValue))
                listaRegistros.ItemsSource = searchField.ItemsSource;
            else
            {
                // Item text and filter are trimmed and lowercased, so 'Ana ' and ' ANA' both
                // become 'ana', before both go through Utils.RemoveAcentos. A null property value
                // counts as empty text.
                IEnumerable<T> lista = from p in searchField.ItemsSource
                                       where Utils.RemoveAcentos((p.GetType().GetProperty(searchField.DisplayMember).GetValue(p)?.ToString() ?? "").Trim().ToLower()).Contains(Utils.RemoveAcentos(e.NewTextValue.Trim().ToLower()))
                                       select p;

                // The query is lazy, so it runs when the list enumerates it, not here.
                listaRegistros.ItemsSource = lista;

            }
        }
    }
}
