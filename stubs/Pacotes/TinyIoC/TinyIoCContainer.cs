// Stand-in for TinyIoC, a single-file container that no registry serves: only the members the app
// calls. The work is handed on to Microsoft.Extensions.DependencyInjection.
using System;
using Microsoft.Extensions.DependencyInjection;

namespace TinyIoC
{
    public sealed class TinyIoCContainer
    {
        private readonly ServiceCollection servicos = new ServiceCollection();
        private IServiceProvider provedor;

        public static TinyIoCContainer Current { get; } = new TinyIoCContainer();

        /// <summary>
        /// Registers one shared instance of TImplementation behind TInterface, built with the
        /// dependencies its constructor asks for; a later registration of TInterface replaces it.
        /// </summary>
        public void Register<TInterface, TImplementation>()
            where TInterface : class
            where TImplementation : class, TInterface
        {
            lock (servicos)
            {
                servicos.AddSingleton<TInterface, TImplementation>();
                provedor = null;
            }
        }

        /// <summary>
        /// Throws InvalidOperationException when T, or a dependency of it, is not registered.
        /// </summary>
        public T Resolve<T>() where T : class
        {
            lock (servicos)
            {
                if (provedor == null)
                    provedor = servicos.BuildServiceProvider();
                return provedor.GetRequiredService<T>();
            }
        }
    }
}
