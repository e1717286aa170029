/*
 * Adds to the generic Cidade contract a lookup by city code and a RecuperarTodos overload filtered
 * by description.
 */
using System;
using System.Collections.Generic;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Aplicacao;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Aplicacao
{
    public interface IAplicCidade : IAplicBase<Cidade>, IDisposable
	{
		Cidade RecuperarPorId(DadosAmbiente amb, int idcidade);
        List<Cidade> RecuperarTodos(DadosAmbiente amb, string descricao);
	}
}
