using System;
using System.IO;
using System.Threading.Tasks;
using AutoMapper;
using Seldavio.E2.Comercial.AV.Mobile.Controller;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Model;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Infra;
using HostAndroid;
using Stubs;

namespace SeldavioE2ComercialAVMobile.Tests
{
    /// <summary>
    /// The app's controllers, called as the views call them, against the server stand-in: the
    /// answers come from its data file (README "Server stand-in").
    /// </summary>
    public class ServidorTests : IClassFixture<ServidorFixture>, IDisposable
    {
        private readonly Servidor servidor;
        private readonly Aparelho aparelho = new Aparelho();

        /// <summary>
        /// A new device: the app started on the host stand-in as ./iniciar starts it, with an empty
        /// data folder, but in the tests' own process so that the tests can call its controllers.
        /// </summary>
        public ServidorTests(ServidorFixture fixture)
        {
            servidor = fixture.Servidor;
            servidor.TipoLogin = null;
            Environment.SetEnvironmentVariable("SELDAVIO_WEBAPI", servidor.WebApiEndereco);
            Environment.SetEnvironmentVariable("SELDAVIO_PUSHAPI", servidor.ServidorPushApi);
            VariaveisAmbiente.Authorization = new Authorization();
            VariaveisAmbiente.UCLogada = null;
            // A process starts with no maps; the app registers them at its start.
            Mapper.Reset();
            aparelho.Iniciar(new[] { "--dados", Directory.CreateTempSubdirectory("seldavio-").FullName });
            Assert.False(aparelho.Encerrado, aparelho.Motivo);
        }

        public void Dispose()
        {
            aparelho.Dispose();
            Mapper.Reset();
        }

        /// <summary>LoginView's Entrar, then the new protocol that MainPageView.SelecionarUC asks for.</summary>
        private static async Task Entrar(InfoLogin login)
        {
            var autenticacao = new AutenticacaoController();
            await autenticacao.BuscaTipoLogin();
            autenticacao.ValidaInformacoesLogin(login);
            login.Senha = CriptografiaE2.Criptografar(login.Senha);
            var logado = await autenticacao.ExecutaAutenticacao(login);

            await autenticacao.AtualizaDadosAutenticacao(null, logado.Login.CodigoUc);
            await new ProtocoloController().GetProtocolo(true);
        }

        /// <summary>
        /// Each UC selection asks for a new protocol: Ids grow (the app takes the highest as the
        /// last) and the yearly number follows; a stored login whose password changed gets
        /// "Login inválido.".
        /// </summary>
        [Fact]
        public async Task ProtocolosCrescemEConferemOLogin()
        {
            await Entrar(new InfoLogin { UC = 20001, Digito = 5, Senha = "padaria123" });
            var primeiro = VariaveisAmbiente.Authorization.AtendWeb;

            var segundo = await new ProtocoloController().GetProtocolo(true);

            Assert.True(segundo.Id > primeiro.Id);
            Assert.Equal((DateTime.Today.Year, primeiro.CodigoAtendWebAnual + 1), (segundo.Ano, segundo.CodigoAtendWebAnual));
            Assert.Equal(segundo.Id, new ProtocoloController().GetUltimoProtocolo().Id);
            VariaveisAmbiente.Authorization.Senha = CriptografiaE2.Criptografar("outra");
            var erro = await Assert.ThrowsAnyAsync<Exception>(() => new ProtocoloController().GetProtocolo(true));
            Assert.Equal("Login inválido.", erro.Message);
        }
    }
}
