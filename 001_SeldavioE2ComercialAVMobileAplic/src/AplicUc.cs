/*
 * Gives callers access to consumer units. Plain lookups read the repository directly. Invoice
 * summaries and scheduled disconnections are handed to the service, which turns agency DTOs into
 * mobile DTOs. None of these calls opens a transaction.
 */
using System.Collections.Generic;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Aplicacao;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes.DTO;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Aplicacao;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Repositorio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Servico;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;

namespace Seldavio.E2.Comercial.AV.Mobile.Aplicacao
{
	public class AplicUc : AplicBase<Uc>, IAplicUc
	{
		public AplicUc(IServUc servUc) : base(servUc)
		{
		}

        public IServUc GetServico()
        {
            return base.GetServico<IServUc>();
        }

        public IRepUc GetRepositorio()
        {
            return GetServico().GetRepositorio<IRepUc>();
        }

        public Uc RecuperarPorId(DadosAmbiente amb, int codigoUc)
        {
            return GetRepositorio().RecuperarPorId(amb, codigoUc);
        }

        /// <summary>
        /// This goes to the service rather than the repository, because an agency DTO must be
        /// turned into a mobile DTO.
        /// </summary>
        public FaturaResumidaMobileDTO RecuperarFaturaResumida(DadosAmbiente amb, FaturaResumidaAgenciaDTO faturaAgencia)
        {            
            return GetServico().RecuperarFaturaResumida(amb, faturaAgencia);
        }

        public List<DesligProgramadoMobileDTO> ProcessarDesligProgramadoMobile(DadosAmbiente amb, List<DesligProgramadoAgenciaDTO> desligamentosAgencia)
        {
            // The whole list of agency disconnections is handed to the service in one call, and it
            // returns a mobile DTO list.
            return GetServico().ProcessarDesligProgramadoMobile(amb, desligamentosAgencia);
        }

        public DadosCadastraisUcDTO RecuperarDadosCadastraisPorUc(DadosAmbiente amb, int codigoUc)
        {
            // Registration data is read straight from the repository by unit code.
            return GetRepositorio().RecuperarDadosCadastraisPorUc(amb, codigoUc);
        }
    }
}
