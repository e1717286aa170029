/*
 * Reads neighbourhood rows (Bairros) through the base repository's connection, looking one up by
 * region and neighbourhood code or listing them under a text search, optionally within one region;
 * every query starts from RecuperarBase and is narrowed with Where before ToList.
 */
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Repositorio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Repositorio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio
{
    public class RepBairros : RepositorioBase<Bairros>, IRepBairros
    {
        public TableQuery<Bairros> RecuperarBase(DadosAmbiente amb)
        {
            return base.Conexao.Table<Bairros>();
        }
        public Bairros RecuperarPorId(DadosAmbiente amb, int idregiao, int idBairro)
        {
            return RecuperarBase(amb).Where(p => p.CodigoRegiao == idregiao && p.CodigoBairro == idBairro).FirstOrDefault();
        }
        /// <summary>
        /// Callers must use an overload that takes a search text; this one always throws.
        /// </summary>
        public override List<Bairros> RecuperarTodos(DadosAmbiente amb)
        {
            throw new Exception("Usar a função com mais parâmetros");
        }
        public List<Bairros> RecuperarTodos(DadosAmbiente amb, string descricao)
        {
            var sql = RecuperarBase(amb).Select(p => p);
            // Null or empty text adds no filter, so every row is returned.
            if (!string.IsNullOrEmpty(descricao))
            {
                var codigo = 0;
                // Descriptions are matched case-insensitively, and text that parses as an integer
                // also matches either code: "12" keeps descriptions containing "12" or code 12,
                // while "Centro" only matches descriptions.
                var ehCodigo = int.TryParse(descricao, out codigo);
                descricao = descricao.ToLower();
                sql = sql.Where(p => p.Descricao.ToLower().Contains(descricao) || (ehCodigo == true && (p.CodigoRegiao == codigo || p.CodigoBairro == codigo)));
            }
            return sql.ToList();

        }
        public List<Bairros> RecuperarPorRegiao(DadosAmbiente amb,int codigoRegiao, string descricao)
        {
            var sql = RecuperarBase(amb);
            // The region filter comes first, so a numeric search equal to codigoRegiao keeps the
            // whole region, e.g. region 5 searched with "5".
            sql = sql.Where(p => p.CodigoRegiao == codigoRegiao);
            if (!string.IsNullOrEmpty(descricao))
            {
                var codigo = 0;
                var ehCodigo = int.TryParse(descricao, out codigo);
                descricao = descricao.ToLower();
                sql = sql.Where(p => p.Descricao.ToLower().Contains(descricao) || (ehCodigo == true && (p.CodigoRegiao == codigo || p.CodigoBairro == codigo)));
            }
            return sql.ToList();
        }
    }
}
