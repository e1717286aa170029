/*
 * Domain-service contract between the application layer and the repository. It exposes
 * single-record writes and hands out its repository, either as the base interface or cast to a
 * caller-chosen type.
 */
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Repositorio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Dominio
{
    public interface IServBase<TEntidade> where TEntidade : ICrud
    {
        void Inserir(DadosAmbiente amb, TEntidade reg);
        void Alterar(DadosAmbiente amb, TEntidade reg);
        void Remover(DadosAmbiente amb, TEntidade reg);
        IRepositorioBase<TEntidade> GetRepositorio();
        TRepositorio GetRepositorio<TRepositorio>();
    }
}
