/*
 * Navigation targets, numbered implicitly from 0, so Home is 0 and UtilizarUC is 18. Reordering or
 * inserting a member shifts the number of every member after it.
 */
namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Enums
{
    public enum NavigateOpt
    {
        Home, InfoAplicativo, Sair, CalendarioDeLeitura, AutoLeitura, HistoricoDeConsumo,ConsultaDeServico, ConsultaDeAtendimento ,
        DadosCadastrais , Debitos , PostosAtendimento , DesligamentoProg , InforFaltaEnergia , IluminacaoPublica ,
        BandeiraTarifaria , FaleConosco , HistoricoAtendimento, GerenciarUC, UtilizarUC
    }
}
