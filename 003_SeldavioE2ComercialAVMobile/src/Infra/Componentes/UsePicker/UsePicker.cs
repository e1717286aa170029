/*
 * Picker that is filled from a list of objects and exposes both the chosen object and one of its
 * properties as bindable values. Setting ItemsSource rebuilds Items from each object's
 * DisplayMember property, and choosing a row sets SelectedItem and Value through
 * SelectedIndexChanged. Setting Value searches ItemsSource by ValueMember and moves SelectedIndex,
 * which runs the same handler again. DisplayMember and ValueMember default to "Descricao" and "Id"
 * and are read by reflection on each item, so they must be set before ItemsSource, and Items must
 * stay position-aligned with ItemsSource.
 */
using System;
using System.Collections;
using System.Linq;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UsePicker
{
    public class UsePicker : Xamarin.Forms.Picker
    {
        /// <summary>
        /// The trigger from DisabledBackgroundColor, removed before its replacement is added so
        /// that only one exists.
        /// </summary>
        private Trigger triggerCor;
        public string PlaceHolder { get; set; }

        public Color disabledBackgroundColor;

        public NamedSize FontSize { get; set; }
        public Color TextColor { get; set; }
        public Color BorderColor { get; set; }
        public Color PlaceHolderTextColor { get; set; }
        public Color DisabledBackgroundColor
        {
            get
            {
                return disabledBackgroundColor;
            }
            set
            {
                disabledBackgroundColor = value;

                if (triggerCor != null)
                    Triggers.Remove(triggerCor);

                triggerCor = new Trigger(typeof(UsePicker))
                {
                    Property = VisualElement.IsEnabledProperty,
                    Value = false
                };

                triggerCor.Setters.Add(new Setter() { Property = VisualElement.BackgroundColorProperty, Value = disabledBackgroundColor });
                Triggers.Add(triggerCor);
            }
        }

        public UsePicker()
        {
            this.PlaceHolderTextColor = VariaveisTheme.CorEntryPlaceHolder;
            this.FontSize = NamedSize.Medium;
            this.BorderColor = VariaveisTheme.CorEntryBorda;
            this.DisabledBackgroundColor = VariaveisTheme.DisabledBackgroundColor;
            this.TextColor = VariaveisTheme.CorEntryTexto;
            this.BackgroundColor = VariaveisTheme.CorEntryFundo;
            this.VerticalOptions = LayoutOptions.Start;

            this.DisplayMember = "Descricao";
            this.ValueMember = "Id";

            // Keeps SelectedItem and Value in step with user selection and with SelectedIndex set
            // in code.
            this.SelectedIndexChanged += OnSelectedIndexChanged;
        }

        /// <summary>
        /// Read only when ItemsSource changes; changing it afterwards does not relabel existing
        /// rows.
        /// </summary>
        public string DisplayMember { get; set; }

        public string ValueMember { get; set; }

        /// <summary>
        /// Valor selecionado
        /// </summary>
        public object Value
        {
            get { return GetValue(ValueProperty); }
            // Assigning this runs OnValuePropertyChanged, which selects the matching row.
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// ItemsSource
        /// </summary>
        public IList ItemsSource
        {
            // The list is read only when the property itself is assigned; adding or removing
            // elements in place does not refresh Items.
            get { return (IList)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Item selecionado
        /// </summary>
        public object SelectedItem
        {
            // Has no change callback, so assigning it from code does not move the selection; only
            // SelectedIndexChanged writes it.
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        #region BindableProperty
        /// <summary>
        /// Bindable property for <see cref="ItemsSource"/>.
        /// </summary>
        public static BindableProperty ItemsSourceProperty = BindableProperty.Create<UsePicker, IList>(p => p.ItemsSource, null, BindingMode.OneWay, null, (bindable, oldvalue, newvalue) => OnItemsSourceChanged(bindable, (IList)oldvalue, (IList)newvalue));
        /// <summary>
        /// Seta os items na combobox
        /// </summary>
        /// <param name="bindable">Componente</param>
        /// <param name="oldvalue">Items antigos</param>
        /// <param name="newvalue">Items novos</param>
        private static void OnItemsSourceChanged(BindableObject bindable, IList oldvalue, IList newvalue)
        {
            var picker = bindable as UsePicker;
            if (picker != null)
            {
                // Rows are cleared even when the new list is null, which leaves an empty picker.
                picker.Items.Clear();

                if (newvalue == null)
                    return;

                foreach (var item in newvalue)
                {
                    if (string.IsNullOrEmpty(picker.DisplayMember))
                        picker.Items.Add(item.ToString());
                    else
                    {
                        // An item without the named property makes GetProperty return null, and
                        // the next call throws; a null property value throws on ToString. For
                        // example, an item whose Descricao is "Item A" adds the row "Item A".
                        var prop = item.GetType().GetProperty(picker.DisplayMember);
                        picker.Items.Add(prop.GetValue(item).ToString());
                    }
                }
            }
        }

        /// <summary>
        /// BindableProperty for <see cref="SelectedItem"/>.
        /// </summary>
        public static BindableProperty SelectedItemProperty = BindableProperty.Create<UsePicker, object>(p => p.SelectedItem, null, BindingMode.TwoWay);

        /// <summary>
        /// Seta o valor de Value
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="eventArgs">Event args</param>
        private void OnSelectedIndexChanged(object sender, EventArgs eventArgs)
        {
            // Checks against Items.Count but indexes ItemsSource, relying on both having the same
            // order and length from OnItemsSourceChanged. For example, with three items and
            // SelectedIndex 1, SelectedItem becomes ItemsSource[1] and Value becomes its Id; an
            // index of -1 clears both.
            if (this.SelectedIndex < 0 || this.SelectedIndex > Items.Count - 1)
            {
                this.SelectedItem = null;
                this.Value = null;
            }
            else
            {
                this.SelectedItem = this.ItemsSource[this.SelectedIndex];

                if (string.IsNullOrEmpty(this.ValueMember))
                    this.Value = this.ItemsSource[this.SelectedIndex];
                else
                {
                    var prop = this.ItemsSource[this.SelectedIndex].GetType().GetProperty(this.ValueMember);
                    this.Value = prop.GetValue(this.ItemsSource[this.SelectedIndex]);
                }
            }
        }

        /// <summary>
        /// BindableProperty for <see cref="Value"/>.
        /// </summary>
        public static BindableProperty ValueProperty = BindableProperty.Create<UsePicker, object>(p => p.Value, null, BindingMode.TwoWay, null, OnValuePropertyChanged);

        /// <summary>
        /// Seta as propriedades de acordo com <see cref="Value"/>
        /// </summary>
        /// <param name="bindable">Componente</param>
        /// <param name="oldvalue">Valor antigo</param>
        /// <param name="newvalue">Valor novo</param>
        private static void OnValuePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var picker = bindable as UsePicker;

            // A Value assigned while ItemsSource is null selects nothing, and a later ItemsSource
            // assignment does not look at Value again.
            if (picker == null || picker.ItemsSource == null)
                return;

            // Equals compares boxed values, so Value must have the property's exact type. For
            // example, an int Id of 5 matches 5 but not 5L or "5". With no ValueMember the record
            // itself is compared. When nothing matches, the current selection is kept.
            var item = picker.ItemsSource.OfType<object>().FirstOrDefault(x => Equals(string.IsNullOrEmpty(picker.ValueMember) ? x : x.GetType().GetProperty(picker.ValueMember).GetValue(x), newvalue));
            if (item != null)
            {
                // Setting SelectedIndex raises SelectedIndexChanged, which writes SelectedItem and
                // writes Value again with the matched item's value.
                picker.SelectedIndex = picker.ItemsSource.IndexOf(item);
            }
        } 
        #endregion
    }
}
