/*
 * A ScrollView with a plain DelaysContentTouches flag that raises DelaysContentTouchesChanged
 * whenever it is assigned.
 */
namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseScrollView
{
    using System;

    using Xamarin.Forms;

    public class UseScrollView : ScrollView
    {
        private bool delaysContentTouches;

        public virtual bool DelaysContentTouches
        {
            get
            {
                return this.delaysContentTouches;
            }

            set
            {
                this.delaysContentTouches = value;
                // Raised with null event args on every assignment, even when the new value equals
                // the old one.
                if (this.DelaysContentTouchesChanged != null)
                    this.DelaysContentTouchesChanged(this, null);
            }
        }

        public UseScrollView()
        { 
        }

        public event EventHandler DelaysContentTouchesChanged;
    }
}
