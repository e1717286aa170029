/*
 * Default domain service that passes each single-record write straight to the repository given at
 * construction. Subclasses override the virtual methods to add rules around that call.
 */
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Repositorio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Dominio
{
    public abstract class ServicoBase<TEntidade> : IServBase<TEntidade> where TEntidade : ICrud
    {
        private IRepositorioBase<TEntidade> Repositorio;

        public ServicoBase(IRepositorioBase<TEntidade> repositorio)
        {
            Repositorio = repositorio;
        }

        public IRepositorioBase<TEntidade> GetRepositorio()
        {
            return Repositorio;
        }

        public TRepositorio GetRepositorio<TRepositorio>()
        {
            // The cast goes through object so that any TRepositorio compiles; a type the stored
            // repository does not implement throws InvalidCastException.
            return (TRepositorio)(object)Repositorio;
        }

        public virtual void Inserir(DadosAmbiente amb, TEntidade reg)
        {
            Repositorio.Inserir(amb, reg);
        }

        public virtual void Alterar(DadosAmbiente amb, TEntidade reg)
        {
            Repositorio.Alterar(amb, reg);
        }

        public virtual void Remover(DadosAmbiente amb, TEntidade reg)
        {
            Repositorio.Remover(amb, reg);
        }
    }
}
