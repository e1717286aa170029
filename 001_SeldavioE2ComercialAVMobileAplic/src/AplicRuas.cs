/*
 * Gives callers access to street records. Lookups by id, by description, or by region plus
 * neighbourhood go to the repository reached through the service. Synchronising a list of streets
 * goes through the service inside a base-class transaction, like neighbourhoods and regions.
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
    public class AplicRuas : AplicBase<Ruas>, IAplicRuas
    {
        public AplicRuas(IServRuas servRuas) : base(servRuas)
		{
		}
		
		public IServRuas GetServico()
		{
			return base.GetServico<IServRuas>();
		}
		
		public IRepRuas GetRepositorio()
		{
			return GetServico().GetRepositorio<IRepRuas>();
		}
	
		public Ruas RecuperarPorId(DadosAmbiente amb, int idRua)
		{
			return GetRepositorio().RecuperarPorId(amb, idRua);
		}

		public List<Ruas> RecuperarTodos(DadosAmbiente amb, string descricao)
		{
			return GetRepositorio().RecuperarTodos(amb, descricao);
		}

        /// <summary>
        /// Region and neighbourhood codes are both forwarded with the description, so the
        /// repository can narrow streets by both levels at once.
        /// </summary>
        public List<Ruas> RecuperarPorRegiaoEBairro(DadosAmbiente amb, int codigoRegiao, int codigoBairro, string descricao)
		{
			return GetRepositorio().RecuperarPorRegiaoEBairro(amb, codigoRegiao, codigoBairro, descricao);
		}

        public void SincronizarRuas(DadosAmbiente amb, List<Ruas> listaDeRuas)
        {
            try
            {
                // The list goes to the service in one call between begin and commit. On any
                // exception, Rollback runs and the exception is rethrown to the caller.
                this.IniciarTransacao();
				GetServico().SincronizarRuas(amb, listaDeRuas);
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
