/*
 * Holds three ready-made strings, ApresentacaoStr, LeituraStr and CompetenciaStr, with no parsing
 * or validation.
 */
namespace Seldavio.E2.Comercial.AV.Mobile.Model.DTO
{
    public class CalendarioLeituraMobileDTO
    {
        public string ApresentacaoStr { get; set; }
        public string LeituraStr { get; set; }
        public string CompetenciaStr { get; set; }
    }
}
