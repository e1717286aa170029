/*
 * Repository contract for reading Logins. RecuperarPorId is keyed by a Uc code, codigoUc, rather
 * than by a separate login id.
 */
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Repositorio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes.DTO;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;
using System.Collections.Generic;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Repositorio
{
    public interface IRepLogins : IRepositorioBase<Logins>
    {
        Logins RecuperarPorId(DadosAmbiente amb, int codigoUc);
        /// <summary>
        /// Takes no DadosAmbiente, so, unlike RecuperarPorId, it receives no environment when
        /// returning its list of LoginUcDto.
        /// </summary>
        List<LoginUcDto> RecuperarListaUcLogadas();
        LoginUcDto RecuperarDadosUcLogadaPorUc(int codigoUc);
    }
}
