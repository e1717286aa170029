/*
 * Read-only access to protocols: both lookups go to the repository reached through the service
 * held by the base class, with no transaction.
 */
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Aplicacao;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Aplicacao;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Repositorio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Servico;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;

namespace Seldavio.E2.Comercial.AV.Mobile.Aplicacao
{
	public class AplicProtocolo : AplicBase<Protocolo>, IAplicProtocolo
	{
		public AplicProtocolo(IServProtocolo servProtocolo) : base(servProtocolo)
		{
		}
		
		public IServProtocolo GetServico()
		{
			return base.GetServico<IServProtocolo>();
		}

        public IRepProtocolo GetRepositorio()
		{
			return GetServico().GetRepositorio<IRepProtocolo>();
        }

        public Protocolo RecuperarPorId(DadosAmbiente amb, int codigoProtocolo)
        {
            // The environment data and protocol code are passed on unchanged.
            return this.GetRepositorio().RecuperarPorId(amb, codigoProtocolo);
        }

        /// <summary>
        /// No id is passed; which protocol counts as the last one is decided by the repository for
        /// the given environment data.
        /// </summary>
        public Protocolo RecuperarUltimoProtocolo(DadosAmbiente amb)
        {
            return GetRepositorio().RecuperarUltimoProtocolo(amb);
        }
    }
}
