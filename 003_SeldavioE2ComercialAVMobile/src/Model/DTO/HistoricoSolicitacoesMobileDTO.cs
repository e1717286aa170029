/*
 * Describes one past service request for a UC. It derives from BaseModel but uses auto-properties,
 * so its setters never call SetField. CodigoAtendWeb is nullable, so a request may have no such
 * code.
 */
using Seldavio.E2.Comercial.AV.Mobile.Infra.Model;
using System;

namespace Seldavio.E2.Comercial.AV.Mobile.Model.DTO
{
	public class HistoricoSolicitacoesMobileDTO : BaseModel
	{
		public int? CodigoAtendWeb { get; set; }
        public string NomeSituacao { get; set; }
        public DateTime DataSol { get; set; }
        public string Descricao { get; set; }
        public string NomeServico { get; set; }
        public string Requerente { get; set; }

        public int CodigoUc { get; set; }

    }
}
