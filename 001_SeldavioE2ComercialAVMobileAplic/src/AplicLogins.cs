/*
 * Gives callers access to logins. Reads go straight to the repository obtained from the service.
 * Inserting a login, changing its push setting and deleting it each run one service call inside a
 * base-class transaction, committed on success and rolled back on any exception. No state is kept
 * here beyond what the base class holds from the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Aplicacao;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes.DTO;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Aplicacao;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Repositorio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Servico;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;

namespace Seldavio.E2.Comercial.AV.Mobile.Aplicacao
{
	public class AplicLogins : AplicBase<Logins>, IAplicLogins
	{
		public AplicLogins(IServLogins servLogins) : base(servLogins)
		{
		}
		
		public IServLogins GetServico()
		{
			return base.GetServico<IServLogins>();
		}
		
        public IRepLogins GetRepositorio()
		{
			return GetServico().GetRepositorio<IRepLogins>();
		}

		public Logins RecuperarPorId(DadosAmbiente amb, int codigoUc)
		{
			return GetRepositorio().RecuperarPorId(amb, codigoUc);
		}

        public void InserirLoginUc(DadosAmbiente amb, InserirLoginUcDto inserir)
        {
            try
            {
                // Begin, service call, commit: if the insert or the commit throws, Rollback runs
                // first and the exception then reaches the caller.
                this.IniciarTransacao();
                GetServico().InserirLoginUc(amb, inserir);
                this.PersistirTransacao();              
            }
            catch (Exception e)
            {
                this.Rollback();                
                throw e;
            }
        }

        /// <summary>
        /// This read and RecuperarDadosUcLogadaPorUc take no DadosAmbiente, unlike the other reads,
        /// so only their own arguments reach the repository.
        /// </summary>
        public List<LoginUcDto> RecuperarListaUcLogadas()
        {
            return GetRepositorio().RecuperarListaUcLogadas();
        }

        public void AlterarStatusReceberPush(DadosAmbiente amb, int codigoUc)
        {
            try
            {
                // Same transaction pattern as the insert; only the code is passed, with no target
                // status, so the new value is chosen inside the service.
                this.IniciarTransacao();
				GetServico().AlterarStatusReceberPush(amb, codigoUc);
				this.PersistirTransacao();  
            }
            catch (Exception e)
            {
                this.Rollback();                
                throw e;
            }
        }

        public void ExcluirUc(DadosAmbiente amb, int codigoUc)
        {
            try
            {
                // Deletion by code follows the same begin, commit, or roll back and rethrow
                // sequence.
                this.IniciarTransacao();
                GetServico().ExcluirUc(amb, codigoUc);
                this.PersistirTransacao();
            }
            catch (Exception e)
            {
                this.Rollback();
                throw e;
            }
        }
        
        public LoginUcDto RecuperarDadosUcLogadaPorUc(int codigoUc)
        {
            return GetRepositorio().RecuperarDadosUcLogadaPorUc(codigoUc);
        }

        /// <summary>
        /// Returns the Cnpj of the first login that has one, or null when no login has one.
        /// </summary>
        public string RecuperarCnpj(DadosAmbiente amb)
        {
            // The match is the first in whatever order RecuperarTodos returns; the
            // null-conditional returns null instead of throwing when no login qualifies.
            return GetRepositorio().RecuperarTodos(amb).Where(p => p.Cnpj != null).FirstOrDefault()?.Cnpj;
        }
    }
}
