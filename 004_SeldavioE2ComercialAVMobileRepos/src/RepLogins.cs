/*
 * Reads login rows and joins each login to its consumer unit (UC) through one shared raw SQL
 * query, returning LoginUcDto records. SqlLoginsDadosUc builds that select; the list method runs
 * it as is, and the single-unit method appends a parameterised where clause.
 */
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Repositorio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes.DTO;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Infra;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Repositorio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;
using System.Collections.Generic;
using System.Linq;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio
{
    public class RepLogins : RepositorioBase<Logins>, IRepLogins
    {
        public TableQuery<Logins> RecuperarBase()
        {
            return base.Conexao.Table<Logins>();
        }

        public Logins RecuperarPorId(DadosAmbiente amb, int codigoUc)
        {
            return RecuperarBase().Where(p => p.CodigoUc == codigoUc).FirstOrDefault();
        }

        public List<LoginUcDto> RecuperarListaUcLogadas()
        {
            return base.Conexao.Query<LoginUcDto>(SqlLoginsDadosUc());
        }

        public LoginUcDto RecuperarDadosUcLogadaPorUc(int codigoUc)
        {
            var sql = SqlLoginsDadosUc();
            // The base query ends in whitespace, so the appended clause stays valid SQL; the ?
            // placeholder is bound to codigoUc. The method returns null when that unit has no
            // login.
            sql += " where logins.IDUC = ?";
            return base.Conexao.Query<LoginUcDto>(sql, codigoUc).FirstOrDefault();
        }

        private static string SqlLoginsDadosUc()
        {
            // The inner join drops logins without a UC row; the subqueries give NULL when no
            // bairros or regiao row matches.
            return @"select logins.IDUC,
        logins.RECEBER_PUSH,
        logins.AVATAR,
        logins.APELIDO,
        uc.ENDERECO,
        uc.NOME,
        (select bairros.DESCRICAO
           from bairros 
          where bairros.idregiao = uc.idregiao
            and bairros.idbairro = uc.idbairro) as BAIRRO,
        (select regiao.DESCRICAO
           from regiao
          where regiao.idregiao = uc.idregiao) as CIDADE,        
        uc.UF,
        uc.COMPLEMENTO,
        uc.IDCONSUMIDOR
  from LOGINS 
         join UC on logins.iduc = uc.iduc
      ";
        }
    }
}
