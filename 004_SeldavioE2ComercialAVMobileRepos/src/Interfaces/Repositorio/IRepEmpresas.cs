/*
 * Repository contract for Empresas whose only addition to IRepositorioBase<Empresas> is a lookup
 * by codigoEmpresa that takes a DadosAmbiente.
 */
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Repositorio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Repositorio
{
    public interface IRepEmpresas : IRepositorioBase<Empresas>
    {
        Empresas RecuperarPorId(DadosAmbiente amb, int codigoEmpresa);
    }
}
