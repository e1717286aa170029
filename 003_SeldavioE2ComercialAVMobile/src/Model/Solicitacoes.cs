/*
 * One Solicitacoes entry: a TipoSolicitacoes kind, a timestamp, contact and address texts, a
 * service name and several codes. CodigoBairro, CodigoRegiao, CodigoUc and CodigoLogin are
 * nullable, while CodigoServico and CodigoAtendWeb default to 0.
 */
using System;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;

namespace Seldavio.E2.Comercial.AV.Mobile.Model
{
    public class Solicitacoes
    {
        /// <summary>
        /// Virtual, so a subclass may override how Id is stored.
        /// </summary>
        public virtual int Id { get; set; }
        public TipoSolicitacoes Tipo { get; set; }
        public DateTime DataHora { get; set; }
        public string Email { get; set; }
        public string Descricao { get; set; }
        public string Endereco { get; set; }
        public string Celular { get; set; }
        public string Fone { get; set; }
        public string Requerente { get; set; }
        public string NomeServico { get; set; }
        public int? CodigoBairro { get; set; }
        public int? CodigoRegiao { get; set; }
        public int? CodigoUc { get; set; }
        public int CodigoServico { get; set; }
        public int? CodigoLogin { get; set; }
        public int CodigoAtendWeb { get; set; }
    }
}
