/*
 * Wraps a domain service so that each write runs in its own transaction on the shared static
 * ConexaoBase.Conexao connection. Inserir, Alterar, Remover and RemoverTodos call
 * IniciarTransacao, then pass the work to the service or its repository, then call
 * PersistirTransacao. On any exception they call Rollback and rethrow. RecuperarTodos reads
 * through the service's repository and opens no transaction. Because the connection is shared, a
 * transaction still open when IniciarTransacao runs is rolled back first.
 */
using System;
using System.Collections.Generic;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Dominio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Infra;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Aplicacao
{
    public class AplicBase<TEntidade> : IAplicBase<TEntidade> where TEntidade : ICrud
    {
        /// <summary>
        /// Set by the constructor, and every operation goes through it or through its repository;
        /// it is public, so callers can reassign it.
        /// </summary>
        public IServBase<TEntidade> servico;

        public AplicBase(IServBase<TEntidade> baseServ)
        {
            servico = baseServ;
        }

        /// <summary>
        /// The cast goes through object so that any TServico compiles, but a type the stored
        /// service does not implement throws InvalidCastException at runtime.
        /// </summary>
        public TServico GetServico<TServico>()
        {
            return (TServico)(object)servico;
        }

        public virtual void Inserir(DadosAmbiente amb, TEntidade reg)
        {
            try
            {
                // This call must come before the service call so that the write falls inside the
                // transaction that PersistirTransacao commits.
                IniciarTransacao();
                servico.Inserir(amb, reg);
                PersistirTransacao();
            }
            catch (Exception ex)
            {
                // This discards whatever the service wrote before it failed; Rollback does nothing
                // when no transaction is open.
                this.Rollback();
                throw ex;
            }
        }

        public virtual void Alterar(DadosAmbiente amb, TEntidade reg)
        {
            try
            {
                IniciarTransacao();
                servico.Alterar(amb, reg);
                PersistirTransacao();
            }
            catch (Exception ex)
            {
                this.Rollback();
                throw ex;
            }
        }

        public List<TEntidade> RecuperarTodos(DadosAmbiente amb)
        {
            try
            {
                return servico.GetRepositorio().RecuperarTodos(amb);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public virtual void Remover(DadosAmbiente amb, TEntidade reg)
        {
            try
            {
                IniciarTransacao();
                servico.Remover(amb, reg);
                PersistirTransacao();
            }
            catch (Exception ex)
            {
                this.Rollback();
                throw ex;
            }
        }

        public virtual void RemoverTodos(DadosAmbiente amb)
        {
            try
            {
                IniciarTransacao();
                // The bulk delete goes straight to the repository because IServBase has no
                // RemoverTodos.
                servico.GetRepositorio().RemoverTodos(amb);
                PersistirTransacao();
            }
            catch (Exception ex)
            {
                this.Rollback();
                throw ex;
            }
        }

        /// <summary>
        /// Persiste operacoes que estao em memoria
        /// </summary>
        public void PersistirTransacao()
        {
            try
            {
                ConexaoBase.Conexao.Commit();
            }
            catch (Exception ex)
            {
                // If the commit itself fails, the transaction is rolled back before the exception
                // propagates, so nothing stays open.
                Rollback();
                throw ex;
            }
        }

        /// <summary>
        /// Inicia uma transação, senao for efetuado o commit realiza-se rollback
        /// </summary>
        public void IniciarTransacao()
        {

            // An open transaction here belongs to earlier work that was never committed, and
            // rolling it back discards those changes before the new transaction begins.
            if (ConexaoBase.Conexao.IsInTransaction)
            {                
                    this.Rollback();                               
            }

            ConexaoBase.Conexao.BeginTransaction();
        }

        public void Rollback()
        {
            // The null check lets the catch blocks call this even when no connection has been
            // assigned.
            if (ConexaoBase.Conexao != null && ConexaoBase.Conexao.IsInTransaction == true)
                ConexaoBase.Conexao.Rollback();
        }

        public void Dispose() { }

    }
}
