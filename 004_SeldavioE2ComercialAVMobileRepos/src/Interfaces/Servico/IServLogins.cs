/*
 * Service contract for the write operations on Logins: insertion from an InserirLoginUcDto, a
 * push-status change, and deletion. The last two are keyed by codigoUc.
 */
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Dominio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes.DTO;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Servico
{
    public interface IServLogins : IServBase<Logins>
    {
        void InserirLoginUc(DadosAmbiente amb, InserirLoginUcDto inserir);
        void AlterarStatusReceberPush(DadosAmbiente amb, int codigoUc);
        void ExcluirUc(DadosAmbiente amb, int codigoUc);
    }
}
