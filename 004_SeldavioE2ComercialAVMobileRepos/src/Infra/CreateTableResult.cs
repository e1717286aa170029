namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Infra
{
    /// <summary>
    /// The numeric values are fixed explicitly, so code that stores or compares them as int stays
    /// consistent.
    /// </summary>
    public enum CreateTableResult : int
    {
        Created = 0,
        Migrated = 1,
    }
}
