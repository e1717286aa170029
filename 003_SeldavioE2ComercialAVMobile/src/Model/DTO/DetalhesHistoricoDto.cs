/*
 * Details of one history entry. It derives from BaseModel, yet its auto-properties call no
 * SetField. CodigoAtendWeb and DataHora are nullable and may be absent, and every string starts as
 * null.
 */
using System;

namespace Seldavio.E2.Comercial.AV.Mobile.Model.DTO
{
    public class DetalhesHistoricoDto : Infra.Model.BaseModel
    {
        public int? CodigoAtendWeb { get; set; }
        public string NomeSituacao { get; set; }
        public DateTime? DataHora { get; set; }
        public string Requerente { get; set; }
        public string Solicitacao { get; set; }
        public string Retorno { get; set; }
        public string NomeStatus { get; set; } 
        public string NomeServico { get; set; }
    }
}
