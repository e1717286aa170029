/*
 * Application-level contract for Protocolo. It adds a lookup by codigoProtocolo and
 * RecuperarUltimoProtocolo to IAplicBase<Protocolo>, with the same signatures as IRepProtocolo,
 * and is disposable.
 */
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Aplicacao;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;
using System;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Aplicacao
{
    public interface IAplicProtocolo : IAplicBase<Protocolo>, IDisposable
    {
        Protocolo RecuperarPorId(DadosAmbiente amb, int codigoProtocolo);
        Protocolo RecuperarUltimoProtocolo(DadosAmbiente amb);
    }
}
