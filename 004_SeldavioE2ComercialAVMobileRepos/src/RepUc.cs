/*
 * Reads Uc rows from the base repository's Conexao by code. It also fills a DadosCadastraisUcDTO
 * with raw SQL that adds the bairro and regiao descriptions for the same unit.
 */
using System.Linq;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes.DTO;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Infra;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Repositorio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Repositorio;
namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio
{
    public class RepUc : RepositorioBase<Uc>, IRepUc
    {
        public TableQuery<Uc> RecuperarBase()
        { 
            return Conexao.Table<Uc>();
        }

        public Uc RecuperarPorId(DadosAmbiente amb, int codigoUc)
        {
            // FirstOrDefault yields null when no Uc has that code.
            return RecuperarBase().Where(p => p.CodigoUc == codigoUc).FirstOrDefault();
        }

        public DadosCadastraisUcDTO RecuperarDadosCadastraisPorUc(DadosAmbiente amb, int codigoUc) 
        {
            // The BAIRRO subquery must match both idregiao and idbairro. A missing bairro or
            // regiao gives a null column, and the uc row is still returned.
            string sql =
@"select IDUC,
        NOME,
        FONE_CELULAR,
        FONE,
        EMAIL,
        CEP,
        ENDERECO,
        (select bairros.DESCRICAO
            from bairros
           where bairros.idregiao = uc.idregiao 
             and bairros.idbairro = uc.idbairro) as BAIRRO, 
        (select regiao.DESCRICAO
           from regiao
          where regiao.idregiao = uc.idregiao) as CIDADE,
        UF,
        COMPLEMENTO,
        LEITURA_ATUAL_KWH,
        LEITURA_ATUAL_QH,
        IDDIAVENCTO,
        DEBITO_CONTA,
        PROXIMA_LEITURA,
        IDCONSUMIDOR 
  from uc
 where uc.IDUC = ?";

            // The ? placeholder takes codigoUc as its argument. The method returns null when no
            // IDUC matches.
            return Conexao.Query<DadosCadastraisUcDTO>(sql, codigoUc).FirstOrDefault();
        }
    }
}
