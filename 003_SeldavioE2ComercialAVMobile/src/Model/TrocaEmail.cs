/*
 * Keeps both Email and EmailAnt together with phone, timestamp and three int codes that read 0
 * when unassigned.
 */
using System;

namespace Seldavio.E2.Comercial.AV.Mobile.Model
{
    public class TrocaEmail
    {
        public int Id { get; set; }
        public string Fone { get; set; }
        public DateTime DataHora { get; set; }
        public string Email { get; set; }
        public string EmailAnt { get; set; }
        public int CodigoUc { get; set; }
        public int CodigoAtendWeb { get; set; }
        public int CodigoLogin { get; set; }
    }
}
