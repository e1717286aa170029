using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Dominio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Servico
{
    /// <summary>
    /// Domain service for cities; it adds nothing to the base.
    /// </summary>
    public interface IServCidade : IServBase<Cidade>
    {
    }
}
