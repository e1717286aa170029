namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils
{
    /// <summary>
    /// Marks the entities that the generic application, service and repository layers store.
    /// </summary>
    public interface ICrud
    {
    }
}
