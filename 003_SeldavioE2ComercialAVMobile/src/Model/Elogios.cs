/*
 * One Elogios entry with contact fields, a timestamp and text. CodigoUc and CodigoLogin are
 * nullable, unlike CodigoAtendWeb, so an entry may lack either one.
 */
using System;

namespace Seldavio.E2.Comercial.AV.Mobile.Model
{
    public class Elogios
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
