/*
 * One Reclamacoes entry with contact data, a timestamp, text, a TipoReclamacoes kind and an
 * optional Detalhe number. CodigoUc, CodigoAtendWeb and CodigoLogin are non-nullable ints, so an
 * absent code reads 0.
 */
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using System;

namespace Seldavio.E2.Comercial.AV.Mobile.Model
{
    public class Reclamacoes
    {
        public int Id { get; set; }
        public string Email { get; set; }
        public int? Detalhe { get; set; }
        public string Fone { get; set; }
        public DateTime DataHora { get; set; }
        public string Observacao { get; set; }
        public TipoReclamacoes Tipo { get; set; }
        public int CodigoUc { get; set; }
        public int CodigoAtendWeb { get; set; }
        public int CodigoLogin { get; set; }
    }
}
