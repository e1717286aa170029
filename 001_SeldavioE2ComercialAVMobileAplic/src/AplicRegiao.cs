/*
 * Gives callers access to region records. Lookups go to the repository reached through the base
 * class's service. Synchronising a list of regions goes through the service inside a base-class
 * transaction. The class holds no fields of its own.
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
	public class AplicRegiao : AplicBase<Regiao>, IAplicRegiao
	{
		public AplicRegiao(IServRegiao servRegiao) : base(servRegiao)
		{
		}
		
		public IServRegiao GetServico()
		{
			return base.GetServico<IServRegiao>();
		}
		
		public IRepRegiao GetRepositorio()
		{
			return GetServico().GetRepositorio<IRepRegiao>();
		}
	
		public Regiao RecuperarPorId(DadosAmbiente amb, int idRegiao)
		{
			return GetRepositorio().RecuperarPorId(amb, idRegiao);
		}

		public List<Regiao> RecuperarTodos(DadosAmbiente amb, string descricao)
		{
			// The description filter is passed as given; how a null or empty value is treated is
			// up to the repository.
			return GetRepositorio().RecuperarTodos(amb, descricao);
		}

        public void SincronizarRegioes(DadosAmbiente amb, List<Regiao> listaDeRegioes)
        {
            try
            {
                // The whole list is handed to the service in one call between begin and commit.
                // Any exception, from the service or the commit, triggers Rollback and is then
                // rethrown.
                this.IniciarTransacao();
				GetServico().SincronizarRegioes(amb, listaDeRegioes);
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
