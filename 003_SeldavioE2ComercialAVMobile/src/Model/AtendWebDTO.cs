/*
 * Holds one record's year, yearly code, origin and protocol date for data binding, and writes each
 * stored value through BaseModel.SetField. The formatted protocol is never kept in a field.
 * ProtocoloFormatado creates a new ProtocoloController on every read and asks it for the text, so
 * the setters of the two values it depends on must announce it themselves.
 */
using Seldavio.E2.Comercial.AV.Mobile.Infra.Model;
using Seldavio.E2.Comercial.AV.Mobile.Controller;
using System;

namespace Seldavio.E2.Comercial.AV.Mobile.Model
{
    public class AtendWebDTO : BaseModel
    {
        private int ano;
        public int Ano
        {
            get { return ano; }
            set
            {
                SetField(ref ano, value, "Ano");
                // This call runs after every assignment, even when the value did not change,
                // because ProtocoloFormatado has no setter that could announce it.
                OnPropertyChanged("ProtocoloFormatado");
            }
        }

        private int codigoAtendWebAnual;
        public int CodigoAtendWebAnual
        {
            get { return codigoAtendWebAnual; }
            set
            {
                SetField(ref codigoAtendWebAnual, value, "CodigoAtendWebAnual");
                // Same reason as in Ano: a bound protocol display would otherwise keep showing the
                // old text.
                OnPropertyChanged("ProtocoloFormatado");
            }
        }

        /// <summary>
        /// Recomputed on every read from this instance's Ano and CodigoAtendWebAnual.
        /// </summary>
        public string ProtocoloFormatado => new ProtocoloController().GetProtocoloFormatado(this);


        private OrigemAtendimento origemAtendimento;
        public OrigemAtendimento OrigemAtendimento
        {
            get { return origemAtendimento; }
            set { SetField(ref origemAtendimento, value, "OrigemAtendimento"); }
        }

        private DateTime dataProtocolo;
        public DateTime DataProtocolo
        {
            get { return dataProtocolo; }
            set { SetField(ref dataProtocolo, value, "DataProtocolo"); }
        }



    }
}
