/*
 * Pairs one AtendWebDTO with one UcDTO in a plain data carrier.
 */
namespace Seldavio.E2.Comercial.AV.Mobile.Model
{
    public class AtendWebUcDTO
    {
        public AtendWebDTO AtendWeb { get; set; }
        public UcDTO Uc { get; set; }
    }
}
