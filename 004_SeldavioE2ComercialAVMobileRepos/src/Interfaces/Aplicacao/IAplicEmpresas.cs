/*
 * Adds to the generic Empresas contract one call that returns a single Empresas record for the
 * given DadosAmbiente.
 */
using System;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Aplicacao;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Aplicacao
{
	public interface IAplicEmpresas : IAplicBase<Empresas>, IDisposable
    {
        Empresas RecuperarDadosEmpresa(DadosAmbiente amb);
    }        
}
