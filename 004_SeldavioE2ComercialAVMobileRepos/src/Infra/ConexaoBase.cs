namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Infra
{
    /// <summary>
    /// The one connection to the local database that every repository and application class
    /// shares; the app sets it once the database is open.
    /// </summary>
    public static class ConexaoBase
    {
        public static ISQLiteConnection Conexao { get; set; }
    }
}
