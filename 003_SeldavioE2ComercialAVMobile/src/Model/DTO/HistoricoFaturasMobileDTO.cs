/*
 * Invoice history summary made of four decimal totals, an average kWh and the list of invoice
 * rows. Each property stores its value in a private field through BaseModel.SetField and passes
 * its own name as a literal string. A renamed property needs that string changed by hand, because
 * the compiler does not check it.
 */
using Seldavio.E2.Comercial.AV.Mobile.Infra.Model;
using System.Collections.Generic;

namespace Seldavio.E2.Comercial.AV.Mobile.Model.DTO
{
    public class HistoricoFaturasMobileDTO : BaseModel
    {
        private decimal totEnergia;
        public decimal TotEnergia
        {
            get { return totEnergia; }
            set { SetField(ref totEnergia, value, "TotEnergia"); }
        }

        private decimal totCobTerceiros;
        public decimal TotCobTerceiros
        {
            get { return totCobTerceiros; }
            set { SetField(ref totCobTerceiros, value, "TotCobTerceiros"); }
        }

        private decimal totOutrasCob;
        public decimal TotOutrasCob
        {
            get { return totOutrasCob; }
            set { SetField(ref totOutrasCob, value, "TotOutrasCob"); }
        }

        private decimal totOutrasFat;
        public decimal TotOutrasFat
        {
            get { return totOutrasFat; }
            set { SetField(ref totOutrasFat, value, "TotOutrasFat"); }
        }

        private decimal mediaKwh;
        public decimal MediaKwh
        {
            get { return mediaKwh; }
            set { SetField(ref mediaKwh, value, "MediaKwh"); }
        }
        
        /// <summary>
        /// Faturas stays null until it is assigned. Replacing the list goes through SetField, but
        /// adding items to the existing list does not.
        /// </summary>
        private List<HistoricoFaturasDadosFaturaDTO> faturas;
        public List<HistoricoFaturasDadosFaturaDTO> Faturas
        {
            get { return faturas; }
            set { SetField(ref faturas, value, "Faturas"); }
        }
    }
}
