/*
 * Pairs an identifier of any type with a text description.
 */
namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Enums
{
    public class EnumDado
    {
        public object Id { get; set; }
        public string Descricao { get; set; }
    }
}
