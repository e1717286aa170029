using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Infra.SQLs
{
    /// <summary>
    /// Schema of a new database file: the tables that the entities and the queries of RepUc and
    /// RepLogins use.
    /// </summary>
    public class SQL0001
    {
        public void CriarBanco(ISQLiteConnection conn)
        {
            conn.CreateTable<Uc>();
            conn.CreateTable<Logins>();
            conn.CreateTable<Regiao>();
            // The table key is the pair of codes, which CreateTable cannot make from two
            // PrimaryKey columns.
            conn.Execute(@"create table BAIRROS (IDBAIRRO integer not null,
        IDREGIAO integer not null,
        DESCRICAO varchar(100),
        primary key (IDBAIRRO, IDREGIAO))");
            conn.CreateTable<Protocolo>();
            conn.CreateTable<Empresas>();
        }
    }
}
