/*
 * Registers in the shared TinyIoC container one implementation for each interface of the
 * repository, domain service and application layers. It covers six entities: region,
 * neighbourhoods, companies, logins, consumer unit and protocol.
 */
using Seldavio.E2.Comercial.AV.Mobile.Aplicacao;
using Seldavio.E2.Comercial.AV.Mobile.Dominio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Aplicacao;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Repositorio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Servico;
using TinyIoC;

namespace Seldavio.E2.Comercial.AV.Mobile.IoC
{
    /// <summary>
    /// Joins the application, domain and repository layers in the container that the controllers
    /// resolve from.
    /// </summary>
    public static class IOC
    {
        /// <summary>
        /// Registers each chain a controller resolves; every class gets its dependencies through
        /// its constructor.
        /// </summary>
        public static void Iniciar()
        {
            // Current is the process-wide container, so every later Resolve sees what is
            // registered here.
            var container = TinyIoCContainer.Current;

            container.Register<IRepRegiao, RepRegiao>();
            container.Register<IRepBairros, RepBairros>();
            container.Register<IRepEmpresas, RepEmpresas>();
            container.Register<IRepLogins, RepLogins>();
            container.Register<IRepUc, RepUc>();
            container.Register<IRepProtocolo, RepProtocolo>();

            // Nothing is built here; types are built when they are resolved. These blocks can
            // therefore come in any order, as long as all of them run before the first Resolve.
            container.Register<IServRegiao, ServRegiao>();
            container.Register<IServBairros, ServBairros>();
            container.Register<IServEmpresas, ServEmpresas>();
            container.Register<IServLogins, ServLogins>();
            container.Register<IServUc, ServUc>();
            container.Register<IServProtocolo, ServProtocolo>();

            container.Register<IAplicRegiao, AplicRegiao>();
            container.Register<IAplicBairros, AplicBairros>();
            container.Register<IAplicEmpresas, AplicEmpresas>();
            container.Register<IAplicLogins, AplicLogins>();
            container.Register<IAplicUc, AplicUc>();
            container.Register<IAplicProtocolo, AplicProtocolo>();
        }
    }
}
