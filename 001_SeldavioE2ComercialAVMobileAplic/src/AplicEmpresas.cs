/*
 * Gives callers the company record, read through the repository reached via the service held by
 * the base class.
 */
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Aplicacao;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Aplicacao;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Repositorio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Servico;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;

namespace Seldavio.E2.Comercial.AV.Mobile.Aplicacao
{
	public class AplicEmpresas : AplicBase<Empresas>, IAplicEmpresas
	{
		public AplicEmpresas(IServEmpresas servEmpresas) : base(servEmpresas)
		{
		}
		
		public IServEmpresas GetServico()
		{
			return base.GetServico<IServEmpresas>();
		}
		
		public IRepEmpresas GetRepositorio()
		{
			return GetServico().GetRepositorio<IRepEmpresas>();
		}
	
        public Empresas RecuperarDadosEmpresa(DadosAmbiente amb)
        {
            // The id is fixed at 1, so callers cannot choose which record is read; every call asks
            // the repository for that same id under the given environment data.
            return GetRepositorio().RecuperarPorId(amb, 1);            
        }
    }
}
