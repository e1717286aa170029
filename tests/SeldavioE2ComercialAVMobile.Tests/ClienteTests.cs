using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.RegularExpressions;
using Stubs;

namespace SeldavioE2ComercialAVMobile.Tests
{
    /// <summary>
    /// The customer's jobs (issue 6) through the app's screens on the host stand-in: log in,
    /// register, choose, switch and manage UCs, log out and resume, the visitor menu,
    /// notifications, a tapped notification and the app information.
    /// </summary>
    public class ClienteTests : IClassFixture<ServidorFixture>
    {
        private readonly ServidorFixture servidor;

        public ClienteTests(ServidorFixture servidor)
        {
            this.servidor = servidor;
            servidor.Servidor.TipoLogin = 1;
        }

        /// <summary>The UCs that the push server and the Web API hold for the device's token.</summary>
        private string Registradas(AppFixture app)
        {
            var dados = (Dados)typeof(Servidor).GetField("dados", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(servidor.Servidor);
            var token = JsonDocument.Parse(File.ReadAllText(Path.Combine(app.PastaDados, "preferencias.json"))).RootElement.GetProperty("PUSH_TOKEN").GetString();
            return string.Join(" ", dados.Equipamentos.Where(e => e.Token == token).Select(e => e.Identificador)) + " | " + string.Join(" ", dados.UcsPush.Where(e => e.Token == token).Select(e => e.CodigoUc));
        }

        private AppFixture Entrar() => AppFixture.Entrar(servidor.Servidor);

        [Fact]
        public void Login_UcDigitoESenha()
        {
            using var app = new AppFixture(servidor);
            app.TapTexto("Sou cliente");

            Assert.Contains("ALERTA ATENÇÃO: É necessário informar a UC.", app.TapTexto("botão: Entrar"));
            app.Executar("answer 1");
            app.Digitar("10001", "3", "errada");
            Assert.Contains("ALERTA ATENÇÃO: Login inválido.", app.Tela);
            app.Executar("answer 1");
            app.TypeTexto("campo \"Senha\"", "maria123");
            app.TypeTexto("Apelido", "Casa");
            app.TapTexto("botão: Entrar");

            Assert.Contains("== MainPageView > HomePageView > HomeMainPageView: Casa ==", app.Tela);
            Assert.Contains("Olá MARIA APARECIDA SOUZA", app.Tela);
            Assert.Contains("2 — Débitos", app.Tela);
        }

        /// <summary>
        /// "Quero me cadastrar" with the avatar popup registers UC 20002, which enters at once;
        /// after "Sair" the new account logs in.
        /// </summary>
        [Fact]
        public void Cadastro_ComAvatarEntraDepoisFazLogin()
        {
            using var app = new AppFixture(servidor);
            app.TapTexto("Sou cliente");
            app.TapTexto("Quero me cadastrar");
            var campos = new[] { "20002", "9", "Ana Beatriz Lima", "ana@example.com", "ana@example.com", null, "11144477735", null, "ana123", "outra", "Loja" };
            for (int i = 0; i < campos.Length; i++)
                if (campos[i] != null)
                    app.Executar($"type {i + 1} {campos[i]}");
            Assert.Contains("Data de nascimento\n[8] data: 15/03/1990", app.Executar("date 8 15/03/1990"));
            app.TapTexto("imagem ImgAvatarResidencia");
            app.TapTexto("ImgAvatarComercio");
            Assert.Contains("ALERTA ATENÇÃO: As senhas não conferem.", app.TapTexto("Efetuar cadastro"));
            app.Executar("answer 1");
            app.Executar("type 10 ana123");

            Assert.Contains("Dados cadastrados com sucesso.", app.TapTexto("Efetuar cadastro"));
            Assert.Contains("== MainPageView > HomePageView > HomeMainPageView: Loja ==", app.Executar("answer 1"));
            Assert.Contains("ícone da barra: ImgAvatarComercio", app.Tela);
            app.Executar("menu");
            app.TapTexto("Sair");
            app.TapTexto("Sou cliente");
            app.Digitar("20002", "9", "ana123");
            Assert.Contains("Olá ANA BEATRIZ LIMA", app.Tela);
        }

        [Fact]
        public void DuvidasDoLogin_AbreOFaq()
        {
            using var app = new AppFixture(servidor);
            app.TapTexto("Sou cliente");

            app.TapTexto("Dúvidas em relação ao login");

            Assert.Equal("FAQView", app.PaginaAtual);
            Assert.Contains("O que significa UC?", app.Tela);
        }

        /// <summary>An e-mail login lists the account's UCs in SelecaoUcView; a row enters it.</summary>
        [Fact]
        public void LoginPorEmail_EscolheAUc()
        {
            servidor.Servidor.TipoLogin = 7;
            using var app = new AppFixture(servidor);
            app.TapTexto("Sou cliente");
            app.TypeTexto("E-mail", "maria.souza@example.com");
            app.TypeTexto("Senha", "maria123");

            app.TapTexto("botão: Entrar");
            Assert.Equal("SelecaoUcView", app.PaginaAtual);
            Assert.Equal(3, Regex.Matches(app.Tela, "linha: .* — UC: 1000").Count);
            app.TapTexto("UC: 10002");

            Assert.Contains("HomeMainPageView: 10002 ==", app.Tela);

            // An e-mail with "+" reaches the protocol request escaped as well.
            using var comMais = ServidorFixture.ComDados(dados => dados["Logins"][0]["Email"] = "maria+casa@example.com");
            comMais.TipoLogin = 7;
            using var appMais = new AppFixture(comMais);
            appMais.TapTexto("Sou cliente");
            appMais.TypeTexto("E-mail", "maria+casa@example.com");
            appMais.TypeTexto("Senha", "maria123");
            appMais.TapTexto("botão: Entrar");
            appMais.TapTexto("UC: 10002");
            Assert.Contains("HomeMainPageView: 10002 ==", appMais.Tela);
        }

        /// <summary>
        /// "Gerenciar UCs" → "Novo" adds UC 20001 through LoginView; its row enters it, and the
        /// menu's "Outras UCs" goes back to 10001.
        /// </summary>
        [Fact]
        public void GerenciarUcs_NovoESelecionarEOutrasUcs()
        {
            using var app = Entrar();
            app.Executar("menu");
            app.TapTexto("Gerenciar UCs");
            app.TapTexto("barra: Novo");
            app.TypeTexto("Apelido", "Padaria");
            app.Digitar("20001", "5", "padaria123");

            Assert.Equal("SelecaoUcView", app.PaginaAtual);
            app.TapTexto("Padaria — UC: 20001");
            Assert.Contains("HomeMainPageView: Padaria ==", app.Tela);
            Assert.Contains("Olá PADARIA PÃO QUENTE LTDA", app.Tela);
            app.Executar("menu");
            app.TapTexto("— 10001");
            Assert.Contains("HomeMainPageView: 10001 ==", app.Tela);
        }

        /// <summary>
        /// AlterarDadosBaseUCView: nickname, avatar and the notification switch (push cancelled
        /// and registered again on the server); "Remover UC" of the only UC logs out.
        /// </summary>
        [Fact]
        public void AlterarDadosDaUc_ERemover()
        {
            using var app = Entrar();
            Assert.Equal("AV_UC_10001 | 10001", Registradas(app));
            app.Executar("menu");
            app.TapTexto("imagem ImgEditar");
            app.TypeTexto("campo \"\"", "Minha casa");
            app.TapTexto("imagem ImgAvatarResidencia");
            Assert.Contains("ícone da barra: ImgAvatarPraia", app.TapTexto("ImgAvatarPraia"));
            app.Executar("toggle " + app.Numero("chave: ligada"));
            Assert.Equal(" | ", Registradas(app));
            app.Executar("toggle " + app.Numero("chave: desligada"));
            Assert.Equal("AV_UC_10001 | 10001", Registradas(app));

            Assert.Contains("HomeMainPageView: Minha casa ==", app.Executar("back"));
            app.Executar("menu");
            app.TapTexto("imagem ImgEditar");
            app.TapTexto("Remover UC");
            Assert.Contains("Você não possui nenhuma UC cadastrada.", app.Executar("answer SIM"));
            app.Executar("answer 1");
            Assert.Equal("TelaInicialView", app.PaginaAtual);
            Assert.Equal(" | ", Registradas(app));
        }

        /// <summary>
        /// A new start resumes the last UC; "Sair" cancels the push registrations and the next
        /// start opens TelaInicialView.
        /// </summary>
        [Fact]
        public void Sair_ERetomar()
        {
            string pasta;
            using (var app = Entrar())
                pasta = app.PastaDados;
            using (var app = new AppFixture(servidor, pasta))
            {
                Assert.DoesNotContain("TelaInicialView", app.PaginasVistas);
                Assert.Contains("HomeMainPageView: 10001 ==", app.Tela);
                app.Executar("menu");
                app.TapTexto("Sair");
                Assert.Equal("TelaInicialView", app.PaginaAtual);
                Assert.Equal(" | ", Registradas(app));
            }
            using (var app = new AppFixture(servidor, pasta))
                Assert.Equal(new[] { "TelaInicialView" }, app.PaginasVistas);
        }

        [Fact]
        public void MenuDoVisitante()
        {
            using var app = new AppFixture(servidor);
            app.TapTexto("Não sou cliente");
            app.Executar("menu");

            app.TapTexto("Conectar UC");
            Assert.Contains("NaoClienteMainPageView > LoginView", app.Tela);
            app.Executar("back");
            app.Executar("menu");
            app.TapTexto("Página inicial");
            Assert.Equal("TelaInicialView", app.PaginaAtual);

            // With no server, "Conectar UC" says so and the app goes on.
            var fora = Servidor.Iniciar("http://127.0.0.1:0");
            using var semRede = new AppFixture(fora);
            semRede.TapTexto("Não sou cliente");
            semRede.Executar("menu");
            fora.Dispose();
            Assert.Contains("ALERTA ATENÇÃO:", semRede.TapTexto("Conectar UC"));
            Assert.False(semRede.Encerrado);
        }

        /// <summary>
        /// The bell opens NotificacoesView: UC 10001 has 27 notifications, so a second page of
        /// 25 is fetched as the rows appear; each row shows its details line.
        /// </summary>
        [Fact]
        public void Notificacoes_MaisDeUmaPagina()
        {
            using var app = Entrar();

            app.TapTexto("imagem ImgNotificacaoPendente");

            Assert.Equal("NotificacoesView", app.PaginaAtual);
            Assert.Equal(27, Regex.Matches(app.Tela, "linha: ").Count);
            Assert.Contains("Desligamento programado na sua rua em", app.Tela);
            Assert.Contains(" — Das 08:00 às 12:00.", app.Tela);
        }

        /// <summary>
        /// The push extras of a logged-in UC open the screen of their origin; those of a UC that
        /// is not on the device open TelaInicialView.
        /// </summary>
        [Fact]
        public void NotificacaoTocada_AbreATelaDaOrigem()
        {
            string pasta;
            using (var app = Entrar())
                pasta = app.PastaDados;

            foreach (var (origem, tela) in new[] { ("2", "DebitosView"), ("3", "ModeloDesligamentoProgView"), ("1", "NotificacoesView"), ("2", "TelaInicialView") })
            {
                var uc = tela == "TelaInicialView" ? "20001" : "10001";
                using var app = new AppFixture(servidor, pasta, "--origem", origem, "--codigo-origem", "1", "--codigo-uc", uc);
                Assert.Equal(tela, app.PaginaAtual);
            }
        }

        /// <summary>
        /// "Informações do aplicativo" from TelaInicial, the visitor menu and the customer menu:
        /// e-mail, phone, site and the privacy policy PDF.
        /// </summary>
        [Fact]
        public void InformacoesDoAplicativo()
        {
            using (var app = new AppFixture(servidor))
            {
                app.TapTexto("Informações do aplicativo");
                Assert.Contains("abre mailto:atendimento@valeverde.example", app.TapTexto("E-mail:"));
                Assert.Contains("liga para 4330001000", app.TapTexto("Telefone:"));
                Assert.Contains("abre o navegador em https://www.valeverde.example", app.TapTexto("Endereço:"));
                Assert.Contains("abre o PDF " + app.PastaDados + "/pessoal/PoliticaPrivacidade.pdf", app.TapTexto("Política de privacidade"));
                app.Executar("back");
                app.TapTexto("Não sou cliente");
                app.Executar("menu");
                Assert.Contains("NaoClienteMainPageView > InformacoesAplicativoView", app.TapTexto("Informações do aplicativo"));
            }
            using (var app = Entrar())
            {
                app.Executar("menu");
                Assert.Contains("MainPageView > InformacoesAplicativoView", app.TapTexto("Informações do aplicativo"));
                Assert.Contains("PoliticaPrivacidade.pdf", app.TapTexto("Política de privacidade"));
            }
        }
    }
}
