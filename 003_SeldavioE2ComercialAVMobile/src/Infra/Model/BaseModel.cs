/*
 * Base for bindable models: every property set goes through SetField, which raises PropertyChanged
 * only when the value actually changes. It also carries an Id key, a display string and an active
 * flag that starts true, and can return a shallow copy of itself.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Infra;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Model
{
    public class BaseModel : INotifyPropertyChanged, ICloneable
    {       
        public event PropertyChangedEventHandler PropertyChanged;

        #region PROPRIEDADES

        private int id;
        [PrimaryKey]
        public int Id
        {
            get { return id; }
            set { SetField(ref id, value, "Id"); }
        }

        private string toShow;
        public string ToShow
        {
            get { return toShow; }
            set { SetField(ref toShow, value, "ToShow"); }
        }

        private bool ativo;
        public bool Ativo
        {
            get { return ativo; }
            set { SetField(ref ativo, value, "Ativo"); }
        }

        #endregion

        #region CONSTRUTORES
        public BaseModel()
        {
            Ativo = true;
        }
        #endregion

        #region FUNCOES E METODOS

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local first keeps a subscriber leaving between the null
            // check and the call from causing a null dereference.
            var changed = PropertyChanged;
            if (changed != null)
                changed(this, new PropertyChangedEventArgs(propertyName));
        }
        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// MemberwiseClone copies every field, including the PropertyChanged delegate, so the copy
        /// starts with the same subscribers and shares any referenced objects.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        #endregion
    }
}
