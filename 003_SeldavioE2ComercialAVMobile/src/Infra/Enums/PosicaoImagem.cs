/*
 * Image positions Inicio, Fim, Acima and Abaixo, numbered 0 to 3.
 */
namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Enums
{
 public enum PosicaoImagem
    {
        Inicio = 0,
        Fim = 1,
        Acima = 2,
        Abaixo = 3
    }
}
