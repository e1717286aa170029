/*
 * Service for Protocolo records that adds nothing of its own. All behaviour comes from
 * ServicoBase, which is built over the IRepProtocolo repository given to the constructor.
 */
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Dominio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Repositorio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Servico;

namespace Seldavio.E2.Comercial.AV.Mobile.Dominio
{
    public class ServProtocolo: ServicoBase<Protocolo>, IServProtocolo
    {
        public ServProtocolo(IRepProtocolo repProtocolo):base(repProtocolo)
        {
            
        }
    }
}
