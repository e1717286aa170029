/*
 * Label styles, numbered implicitly from 0 to 2 in declaration order.
 */
namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel
{
  public enum TipoLabel
    {
        Default,
        Title,
        FieldLabel
    }
}
