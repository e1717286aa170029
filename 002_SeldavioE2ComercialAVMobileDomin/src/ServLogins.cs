/*
 * Manages Logins records together with their Uc records. InserirLoginUc checks both parts of the
 * DTO, then inserts the login through the overridden Inserir, which caps Apelido at 30 characters,
 * and inserts the Uc through its own repository. AlterarStatusReceberPush flips a flag and saves
 * it, and ExcluirUc removes both records by the same code.
 */
using System;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Dominio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes.DTO;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Repositorio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Servico;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;

namespace Seldavio.E2.Comercial.AV.Mobile.Dominio
{
    public class ServLogins:ServicoBase<Logins>,IServLogins
    {
        private IRepUc _repUc;
        /// <summary>
        /// Holds the same repository passed to the base, kept typed as IRepLogins for its own
        /// lookups.
        /// </summary>
        private IRepLogins _repLogins;

        public ServLogins(IRepLogins repLogins, IRepUc repUc) : base(repLogins)
        {
            _repUc = repUc;
            _repLogins = repLogins;
        }

        public void InserirLoginUc(DadosAmbiente amb, InserirLoginUcDto inserir)
        {
            // Both checks run before any write, so a DTO missing either part inserts nothing.
            if (inserir.Login == null)
            {
                throw new Exception("Dados de login inconsistentes!");
            } 

            if (inserir.Uc == null)
            {
                throw new Exception("Dados de Uc inconsistentes!");
            } 

            // The login is inserted first. If the Uc insert then throws, nothing in this method
            // removes the login.
            Inserir(amb, inserir.Login);
            _repUc.Inserir(amb, inserir.Uc);

        }

        public override void Inserir(DadosAmbiente amb, Logins reg)
        {
            // Exactly 30 characters passes and 31 throws. A null Apelido fails here with a
            // NullReferenceException before the base insert is reached.
            if (reg.Apelido.Length > 30)
            {
                throw new Exception("Apelido da UC inválido. Ultrapassa quantidade de caracteres permitidos!");
            }

            base.Inserir(amb, reg); 
        }


        public void AlterarStatusReceberPush(DadosAmbiente amb, int codigoUc)
        {
            var uc = _repLogins.RecuperarPorId(amb, codigoUc);

            // Only the value 1 counts as on: 1 becomes 0, and 0 or any other value becomes 1. A
            // missing record makes uc null and fails here.
            if (uc.ReceberPush == 1)
            {
                uc.ReceberPush = 0;
            }
            else
            {
                uc.ReceberPush = 1;
            }

            _repLogins.Alterar(amb, uc);
        }

        /// <summary>
        /// The login and the unit are looked up by the same code; a missing one is skipped. The
        /// login is removed first, so a failure on the unit leaves the login already gone.
        /// </summary>
        public void ExcluirUc(DadosAmbiente amb, int codigoUc)
        {
            var login = _repLogins.RecuperarPorId(amb, codigoUc);

            if (login != null)
                _repLogins.Remover(amb, login);

            var uc = _repUc.RecuperarPorId(amb, codigoUc);

            if (uc != null)
                _repUc.Remover(amb, uc);

        }


    }
}
