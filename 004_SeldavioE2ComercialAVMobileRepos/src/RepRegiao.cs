/*
 * Reads Regiao rows from the base repository's Conexao, either by code or as a list filtered by
 * text. The one-argument RecuperarTodos throws, so listing goes through the overload that takes a
 * description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Infra;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Repositorio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Repositorio;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio
{
    public class RepRegiao : RepositorioBase<Regiao>, IRepRegiao
    {
        public TableQuery<Regiao> RecuperarBase()
        { 
            return Conexao.Table<Regiao>();
        }

        public Regiao RecuperarPorId(DadosAmbiente amb, int idregiao)
        {
            // FirstOrDefault returns null when no region has that code.
            return RecuperarBase().Where(p => p.CodigoRegiao == idregiao).FirstOrDefault();
        }

        public override List<Regiao> RecuperarTodos(DadosAmbiente amb)
        {
            throw new Exception("Usar a função com mais parâmetros");
        }

        public List<Regiao> RecuperarTodos(DadosAmbiente amb, string descricao)
        {
            var ret = RecuperarBase().Select(p => p) ;
           
            // A null or empty descricao skips filtering and returns every row.
            if (!string.IsNullOrEmpty(descricao)) 
            {
                var codigo = 0;
                var ehCodigo = int.TryParse(descricao, out codigo);
                descricao = descricao.ToLower();
                // A row matches when its description contains the text in any case, or when the
                // text is numeric and equals the code. For example, "12" also returns region 12,
                // while "norte" matches by text only.
                ret = ret.Where(p => p.Descricao.ToLower().Contains(descricao) || (ehCodigo == true && p.CodigoRegiao == codigo));
 
            }
       

            return ret.ToList();
        }


    }
}
