/*
 * Read-only access to city records: both queries go to the repository reached through the base
 * class's service, with no transaction handling.
 */
using System.Collections.Generic;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Aplicacao;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Aplicacao;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Repositorio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Servico;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;

namespace Seldavio.E2.Comercial.AV.Mobile.Aplicacao
{
	public class AplicCidade : AplicBase<Cidade>, IAplicCidade
	{
		public AplicCidade(IServCidade servCidade) : base(servCidade)
		{
		}
		
		public IServCidade GetServico()
		{
			return base.GetServico<IServCidade>();
		}
		
		public IRepCidade GetRepositorio()
		{
			return GetServico().GetRepositorio<IRepCidade>();
		}
	
		/// <summary>
		/// The environment data and id are passed on unchanged; what comes back for an unknown id
		/// is up to the repository.
		/// </summary>
		public Cidade RecuperarPorId(DadosAmbiente amb, int idcidade)
		{
			return GetRepositorio().RecuperarPorId(amb, idcidade);
		}

		public List<Cidade> RecuperarTodos(DadosAmbiente amb, string descricao)
		{
			return GetRepositorio().RecuperarTodos(amb, descricao);
		}
    }
}
