/*
 * Carries one protocol entry's date, type name, request and note. Its auto-property setters bypass
 * BaseModel.SetField.
 */
using Seldavio.E2.Comercial.AV.Mobile.Infra.Model;
using System;

namespace Seldavio.E2.Comercial.AV.Mobile.Model.DTO
{
    public class ProtocoloWebMobileDTO : BaseModel
    {
        public DateTime Data { get; set; }
        public string NomeTipo { get; set; }
        public string Solicitacao { get; set; }
        public string Observacao { get; set; }
    }
}
