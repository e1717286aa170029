/*
 * Gives callers access to neighbourhood records. Lookups go straight to the repository, which is
 * reached through the service that the constructor hands to the base class. Synchronisation goes
 * through the service inside a transaction opened and committed by the base class.
 */
using System;
using System.Collections.Generic;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Aplicacao;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Aplicacao;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Repositorio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Servico;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;

namespace Seldavio.E2.Comercial.AV.Mobile.Aplicacao
{
	public class AplicBairros : AplicBase<Bairros>, IAplicBairros
	{
		public AplicBairros(IServBairros servBairros) : base(servBairros)
		{
		}
		
		public IServBairros GetServico()
		{
			return base.GetServico<IServBairros>();
		}
		
		public IRepBairros GetRepositorio()
		{
			// The repository is not cached here; each call asks the service for it again.
			return GetServico().GetRepositorio<IRepBairros>();
		}
	
		public Bairros RecuperarPorId(DadosAmbiente amb, int idRegiao, int idBairro)
		{
			return GetRepositorio().RecuperarPorId(amb, idRegiao, idBairro);
		}

		public List<Bairros> RecuperarTodos(DadosAmbiente amb, string descricao)
		{
			return GetRepositorio().RecuperarTodos(amb, descricao);
		}

        public List<Bairros> RecuperarPorRegiao(DadosAmbiente amb, int codigoRegiao, string descricao)
		{
			return GetRepositorio().RecuperarPorRegiao(amb, codigoRegiao, descricao);
		}

        public void SincronizarBairros(DadosAmbiente amb, List<Bairros> listaDeBairros)
        {
            try
            {
                // The service call sits between IniciarTransacao and PersistirTransacao. If either
                // the sync or the commit throws, Rollback runs and the same exception object is
                // thrown on to the caller.
                this.IniciarTransacao();
				GetServico().SincronizarBairros(amb, listaDeBairros);
				this.PersistirTransacao();  
            }
            catch (Exception e)
            {
                this.Rollback();                
                throw e;
            }
        }
    }
}
