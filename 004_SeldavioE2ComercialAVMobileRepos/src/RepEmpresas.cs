/*
 * Looks up one company row by its code through the connection inherited from the base repository;
 * RecuperarPorId returns null when no row carries that code.
 */
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Repositorio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Infra;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Repositorio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;
using System.Linq;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio
{
    public class RepEmpresas : RepositorioBase<Empresas>, IRepEmpresas
    {
        public TableQuery<Empresas> RecuperarBase()
        {
            return base.Conexao.Table<Empresas>();
        }

        public Empresas RecuperarPorId(DadosAmbiente amb, int codigoEmpresa)
        {
            return RecuperarBase().Where(p => p.CodigoEmpresa == codigoEmpresa).FirstOrDefault();
        }
    }
}
