/*
 * One EnvioEmail entry with two flags, ConfirmacaoEnvioEmail and DocumentoImpresso, plus contact
 * data and text. Unlike Elogios and Sugestoes, CodigoUc and CodigoLogin are non-nullable here and
 * default to 0.
 */
using System;

namespace Seldavio.E2.Comercial.AV.Mobile.Model
{
    public class EnvioEmail
    {
        public int Id { get; set; }
        public bool ConfirmacaoEnvioEmail { get; set; }
        public bool DocumentoImpresso { get; set; }
        public string Email { get; set; }
        public string Requerente { get; set; }
        public string Fone { get; set; }
        public DateTime DataHora { get; set; }
        public string Observacao { get; set; }
        public int CodigoUc { get; set; }
        public int CodigoAtendWeb { get; set; }
        public int CodigoLogin { get; set; }
    }
}
