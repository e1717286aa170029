using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Infra.SQLs
{
    /// <summary>
    /// Brings the tables of an existing file up to the entities' columns: CreateTable adds each
    /// missing column to a table that exists, and leaves a table that is already current as it is.
    /// </summary>
    public class SQL0002
    {
        public void Atualizar(ISQLiteConnection conn)
        {
            conn.CreateTable<Uc>();
            conn.CreateTable<Logins>();
            conn.CreateTable<Regiao>();
            conn.CreateTable<Bairros>();
            conn.CreateTable<Protocolo>();
            conn.CreateTable<Empresas>();
        }
    }
}
