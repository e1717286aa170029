using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;

namespace SeldavioE2ComercialAVMobile.Tests
{
    /// <summary>
    /// The app on the Android host stand-in, started as ./iniciar starts it: in a process of its own
    /// (here a fresh load of the host and the app, so their static state starts empty), with a data
    /// folder (a new one unless given) and the addresses of the in-process server stand-in. The
    /// commands are the host's (README "Start"); Tela holds the last screen.
    /// </summary>
    public sealed class AppFixture : IDisposable
    {
        private readonly Processo processo = new Processo();
        private readonly dynamic aparelho;

        public AppFixture(ServidorFixture servidor, string pastaDados = null, params string[] args) : this(servidor.Servidor, pastaDados, args)
        {
        }

        public AppFixture(Stubs.Servidor servidor, string pastaDados = null, params string[] args)
        {
            PastaDados = pastaDados ?? Directory.CreateTempSubdirectory("seldavio-").FullName;
            Environment.SetEnvironmentVariable("SELDAVIO_WEBAPI", servidor.WebApiEndereco);
            Environment.SetEnvironmentVariable("SELDAVIO_PUSHAPI", servidor.ServidorPushApi);
            var host = processo.LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "HostAndroid.dll"));
            aparelho = Activator.CreateInstance(host.GetType("HostAndroid.Aparelho"));
            Tela = aparelho.Iniciar(new[] { "--dados", PastaDados }.Concat(args).ToArray());
        }

        public string PastaDados { get; }

        public string Tela { get; private set; }

        /// <summary>The type names of the pages shown, in order.</summary>
        public List<string> PaginasVistas => aparelho.PaginasVistas;

        public string PaginaAtual => aparelho.PaginaAtual;

        /// <summary>True once the app has closed or crashed.</summary>
        public bool Encerrado => aparelho.Encerrado;

        public string Executar(string comando) => Tela = aparelho.Executar(comando);

        /// <summary>
        /// Starts the app and logs in: TelaInicial → "Sou cliente" → LoginView (login type 1: UC,
        /// digit and password) → "Entrar", the customer home.
        /// </summary>
        public static AppFixture Entrar(Stubs.Servidor servidor, string uc = "10001", string digito = "3", string senha = "maria123")
        {
            var app = new AppFixture(servidor);
            app.TapTexto("Sou cliente");
            app.Digitar(uc, digito, senha);
            Assert.Equal("HomeMainPageView", app.PaginaAtual);
            return app;
        }

        /// <summary>Fills LoginView's UC, digit and password and taps "Entrar".</summary>
        public void Digitar(string uc, string digito, string senha)
        {
            TypeTexto("campo \"UC\"", uc);
            TypeTexto("campo \"Dígito\"", digito);
            TypeTexto("campo \"Senha\"", senha);
            TapTexto("botão: Entrar");
        }

        /// <summary>Taps the first control whose line holds the text.</summary>
        public string TapTexto(string texto) => Executar("tap " + Numero(texto));

        /// <summary>Types the value into the first field whose line holds the label (its placeholder).</summary>
        public string TypeTexto(string rotulo, string valor) => Executar($"type {Numero(rotulo)} {valor}");

        /// <summary>The number of the first control whose line holds the text; fails when none does.</summary>
        public int Numero(string texto)
        {
            int numero = aparelho.Numero(texto);
            Assert.True(numero > 0, $"No control with \"{texto}\" on the screen:\n{Tela}");
            return numero;
        }

        public void Dispose()
        {
            aparelho.Dispose();
            processo.Unload();
        }

        /// <summary>Loads the assemblies beside the tests anew; the framework's are shared.</summary>
        private class Processo : AssemblyLoadContext
        {
            public Processo() : base(isCollectible: true)
            {
            }

            protected override Assembly Load(AssemblyName nome)
            {
                var arquivo = Path.Combine(AppContext.BaseDirectory, nome.Name + ".dll");
                return File.Exists(arquivo) ? LoadFromAssemblyPath(arquivo) : null;
            }
        }
    }
}
