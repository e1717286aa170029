/*
 * Keeps both the current and the Ant values of FoneCelular and Fone, with a timestamp and three
 * int codes. Nothing checks that the old and new values differ.
 */
using System;

namespace Seldavio.E2.Comercial.AV.Mobile.Model
{
    public class TrocaFone
    {
        public int Id { get; set; }
        public DateTime DataHora { get; set; }
        public string FoneCelular { get; set; }
        public string FoneCelularAnt { get; set; }
        public string Fone { get; set; }
        public string FoneAnt { get; set; }
        public int CodigoUc { get; set; }
        public int CodigoAtendWeb { get; set; }
        public int CodigoLogin { get; set; }
    }
}
