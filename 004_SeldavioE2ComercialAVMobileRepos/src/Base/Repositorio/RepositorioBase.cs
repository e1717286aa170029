/*
 * Generic repository that turns each operation into a call on the shared static
 * ConexaoBase.Conexao. It opens no transaction itself, so its writes join whatever transaction the
 * caller has open, such as the one AplicBase starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Infra;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Repositorio
{
    public class RepositorioBase<TEntidade> : IRepositorioBase<TEntidade> where TEntidade : ICrud, new()
    {
        /// <summary>
        /// This is read on every access, so the repository always uses whichever connection
        /// ConexaoBase holds at that moment.
        /// </summary>
        public ISQLiteConnection Conexao
        {
            get { return ConexaoBase.Conexao; }
        }

        public virtual void Inserir(DadosAmbiente amb, TEntidade obj)
        {
            Conexao.Insert(obj);
        }

        public virtual void Alterar(DadosAmbiente amb, TEntidade obj)
        {
            Conexao.Update(obj);
        }

        public virtual void Remover(DadosAmbiente amb, TEntidade obj)
        {
            Conexao.Delete(obj);
        }

        public virtual List<TEntidade> RecuperarTodos(DadosAmbiente amb)
        {
            try
            {
                // ToList runs the query before the method returns; an empty table gives an empty
                // list.
                return Conexao.Table<TEntidade>().ToList();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public void RemoverTodos(DadosAmbiente amb)
        {
            Conexao.DeleteAll<TEntidade>();
        }
    }
}
