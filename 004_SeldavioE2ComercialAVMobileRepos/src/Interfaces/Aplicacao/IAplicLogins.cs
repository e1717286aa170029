/*
 * Declares the application-level contract for Logins: the reads that IRepLogins declares, the
 * insert, push-status and delete operations that IServLogins declares, and RecuperarCnpj. It also
 * extends IDisposable, so callers should dispose instances after use.
 */
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Aplicacao;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes.DTO;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;
using System;
using System.Collections.Generic;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Aplicacao
{
    public interface IAplicLogins : IAplicBase<Logins>, IDisposable
    {
        Logins RecuperarPorId(DadosAmbiente amb, int codigoUc);
        void InserirLoginUc(DadosAmbiente amb, InserirLoginUcDto inserir);
        /// <summary>
        /// Unlike most members here, this method and RecuperarDadosUcLogadaPorUc take no
        /// DadosAmbiente, so no environment is passed in for them.
        /// </summary>
        List<LoginUcDto> RecuperarListaUcLogadas();
        void AlterarStatusReceberPush(DadosAmbiente amb, int codigoUc);
        void ExcluirUc(DadosAmbiente amb, int codigoUc);
        LoginUcDto RecuperarDadosUcLogadaPorUc(int codigoUc);
        string RecuperarCnpj(DadosAmbiente amb);
    }
}
