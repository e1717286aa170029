using System.Linq;

namespace SeldavioE2ComercialAVMobile.Tests
{
    /// <summary>
    /// The start (README "Start"): the app on the Android host stand-in, against the server stand-in.
    /// </summary>
    public class InicioTests : IClassFixture<ServidorFixture>
    {
        private readonly ServidorFixture servidor;

        public InicioTests(ServidorFixture servidor)
        {
            this.servidor = servidor;
            servidor.Servidor.TipoLogin = null;
        }

        /// <summary>
        /// The first start syncs regions, districts and the company behind LoadingAplicacaoView, then
        /// opens TelaInicialView; a second start with the same data folder opens it at once.
        /// </summary>
        [Fact]
        public void Inicio_SincronizaSoNaPrimeiraVez()
        {
            string pasta;
            using (var app = new AppFixture(servidor))
            {
                Assert.Equal(new[] { "LoadingAplicacaoView", "TelaInicialView" }, app.PaginasVistas);
                Assert.Contains("Sou cliente", app.Tela);
                pasta = app.PastaDados;
            }
            using (var app = new AppFixture(servidor, pasta))
                Assert.Equal(new[] { "TelaInicialView" }, app.PaginasVistas);
        }

        /// <summary>"Sou cliente" asks the server for the login type and shows that type's fields.</summary>
        [Fact]
        public void SouCliente_AbreOLoginDoTipoDoServidor()
        {
            servidor.Servidor.TipoLogin = 6;
            using var app = new AppFixture(servidor);

            app.TapTexto("Sou cliente");

            Assert.Equal("LoginView", app.PaginaAtual);
            Assert.Contains("campo \"UC\"", app.Tela);
            Assert.Contains("campo \"CPF/CNPJ\"", app.Tela);
            Assert.DoesNotContain("campo \"Senha\"", app.Tela);
            Assert.DoesNotContain("campo \"Dígito\"", app.Tela);
        }
    }
}
