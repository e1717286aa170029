/*
 * Same shape as Elogios: contact fields, a timestamp, text, a required CodigoAtendWeb, and
 * nullable CodigoUc and CodigoLogin. No code links the two classes, so each must be changed
 * separately.
 */
using System;

namespace Seldavio.E2.Comercial.AV.Mobile.Model
{
    public class Sugestoes
    {
        public int Id { get; set; }
        public string Email { get; set; }
        public string Requerente { get; set; }
        public string Fone { get; set; }
        public DateTime DataHora { get; set; }
        public string Observacao { get; set; }
        public Nullable<int> CodigoUc { get; set; }
        public int CodigoAtendWeb { get; set; }
        public Nullable<int> CodigoLogin { get; set; }
    }
}
