using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using AutoMapper;
using Seldavio.E2.Comercial.AV.Mobile.Controller;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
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

        /// <summary>LoginView's Entrar, then MainPageView.SelecionarUC for the UC it returns.</summary>
        private static async Task<InserirLoginUcDtoModel> Entrar(InfoLogin login)
        {
            var autenticacao = new AutenticacaoController();
            await autenticacao.BuscaTipoLogin();
            autenticacao.ValidaInformacoesLogin(login);
            login.Senha = CriptografiaE2.Criptografar(login.Senha);
            var logado = await autenticacao.ExecutaAutenticacao(login);

            await autenticacao.AtualizaDadosAutenticacao(null, logado.Login.CodigoUc);
            await new ProtocoloController().GetProtocolo(true);
            new UCController().SetaUltimaUCLogada(logado.Login.CodigoUc);
            VariaveisAmbiente.UCLogada = new UCController().BuscaDadosUCLogins(logado.Login.CodigoUc);
            VariaveisAmbiente.DashboardInfo = await new DashboardController().GetDashboard();
            return logado;
        }

        [Fact]
        public async Task LoginGuardaAUcEAbreOPainel()
        {
            var logado = await Entrar(new InfoLogin { UC = 10001, Digito = 3, Senha = "maria123" });

            Assert.Equal((10001, 1), (logado.Login.CodigoUc, logado.Login.CodigoLogin));
            Assert.Equal("Rua das Flores, 120", new UCController().BuscaDadosUC(10001).Endereco);
            Assert.Equal(5001, VariaveisAmbiente.Authorization.CodigoConsumidor);
            var painel = VariaveisAmbiente.DashboardInfo;
            Assert.Equal((2, 1000101, true), (painel.QtdeDebitosUc, painel.CodigoFaturaLeituraAtual, painel.PossuiAutoLeitura));
            Assert.Single(painel.DesligProgramado);
        }

        /// <summary>
        /// Wrong credentials fail with the server's own text, which MainPageView compares with
        /// "Login inválido." to log out, and nothing is stored.
        /// </summary>
        [Fact]
        public async Task LoginErradoFalhaComOTextoDoServidor()
        {
            var erro = await Assert.ThrowsAsync<Exception>(() => Entrar(new InfoLogin { UC = 10001, Digito = 3, Senha = "errada" }));

            Assert.Equal("Login inválido.", erro.Message);
            Assert.Empty(new UCController().RecuperarUCs());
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

        [Fact]
        public async Task DebitosFaturaEPdf()
        {
            await Entrar(new InfoLogin { UC = 10001, Digito = 3, Senha = "maria123" });
            var financeiro = new FinanceiroController();

            var debitos = await financeiro.GetDebitosPendente();
            var fatura = await FinanceiroController.GetRecuperaFatura(debitos[0].Id);
            string caminho = Path.Combine(aparelho.PastaDados, "Fatura.pdf");
            await financeiro.SalvarPDFFatura(fatura.Id, DebitosTipoFaturaMobile.Energia, caminho);

            Assert.Equal(new[] { 1000102, 1000101 }, debitos.Select(d => d.Id));
            Assert.Equal(debitos[0].ValorTotal, fatura.ValorFatura);
            Assert.Equal(fatura.ValorFatura, fatura.Itens.Sum(i => i.Valor));
            Assert.Equal(("Maria Aparecida Souza", "Jardim das Flores"), (fatura.Nome, fatura.Bairro));
            string pdf = Encoding.Latin1.GetString(File.ReadAllBytes(caminho));
            Assert.StartsWith("%PDF-", pdf);
            Assert.Contains("UC 10001", pdf);
            var codigo = await financeiro.GetCodigoBarraInfo(fatura.Id, DebitosTipoFaturaMobile.Energia);
            Assert.Equal(("N", fatura.Vencimento), (codigo.RecebeBloqueto, codigo.Vencimento));
            Assert.Equal(48, codigo.LinhaDigitavel.Count(char.IsDigit));
        }

        [Fact]
        public async Task FormularioEnviadoApareceNoHistorico()
        {
            await Entrar(new InfoLogin { UC = 10001, Digito = 3, Senha = "maria123" });
            var protocolo = VariaveisAmbiente.Authorization.AtendWeb.Id;

            await new FaleConoscoController().EnviarDuvida(new Duvidas
            {
                Email = "maria.souza@example.com",
                Requerente = "Maria",
                DataHora = DateTime.Now,
                Observacao = "Qual o prazo de religação?",
                CodigoUc = 10001,
                CodigoAtendWeb = protocolo,
                CodigoLogin = 1
            });

            var historico = await new ProtocoloController().GetHistoricoAtendimento(5);
            Assert.Equal(("Dúvida", "Qual o prazo de religação?", protocolo), (historico[0].NomeTipo, historico[0].Solicitacao, historico[0].CodigoAtendWeb));
            var detalhes = await new ProtocoloController().GetDadosProtocoloWebMobile(protocolo);
            Assert.Contains(detalhes, d => d.Solicitacao == "Qual o prazo de religação?");
        }
    }
}
