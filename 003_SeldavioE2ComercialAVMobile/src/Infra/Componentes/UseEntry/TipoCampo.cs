/*
 * Lists the field kinds an entry component distinguishes. Members are numbered implicitly from 0
 * in declaration order.
 */
namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseEntry
{
    public enum TipoCampo
    {
        Default,
        Telefone,
        DDD,
        CEP,
        CNPJ,
        CPF,
        RG,
        DefaultApenasNumero,
        Email,
        TelefoneComDDD
    }
}
