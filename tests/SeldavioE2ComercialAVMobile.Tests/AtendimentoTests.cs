using System.Text.RegularExpressions;
using System.Text.Json.Nodes;
using Stubs;

namespace SeldavioE2ComercialAVMobile.Tests
{
    /// <summary>
    /// Outages, reporting an outage, public lighting, service points, contact and the service and
    /// attendance histories, through their screens (issue 8).
    /// </summary>
    public class AtendimentoTests : IClassFixture<ServidorFixture>
    {
        private readonly ServidorFixture servidor;

        public AtendimentoTests(ServidorFixture servidor)
        {
            this.servidor = servidor;
            servidor.Servidor.TipoLogin = 1;
        }

        private AppFixture Entrar(string uc, string digito, string senha = "maria123") => AppFixture.Entrar(servidor.Servidor, uc, digito, senha);

        /// <summary>The server with UC 10001 (Maria, digit 3) holding no e-mail.</summary>
        private static Servidor SemEmail() => ServidorFixture.ComDados(dados => dados["Ucs"][0]["Email"] = null);

        /// <summary>
        /// The customer's tile lists the outage on the UC's street, with region and district named
        /// from the local tables; the street filter narrows the streets; "Visualizar todos" loads
        /// every outage.
        /// </summary>
        [Fact]
        public void Desligamentos_DaUcFiltroETodos()
        {
            using var app = Entrar("10001", "3");

            app.TapTexto("Desligamentos programados");
            Assert.Contains("Município Vale Verde\nBairro Jardim das Flores", app.Tela);
            Assert.Contains("página 1 de 1", app.Tela);
            app.TypeTexto("rua que deseja", "ipês");
            Assert.Contains("linha: Rua dos Ipês", app.Tela);
            Assert.DoesNotContain("Rua das Flores", app.Tela);

            app.TapTexto("Visualizar todos");
            Assert.Contains("página 1 de 3", app.Tela);
            app.Executar("page 3");
            Assert.Contains("Município Serra Alta\nBairro Alto da Serra", app.Tela);
            Assert.DoesNotContain("Visualizar todos", app.Tela);
        }

        /// <summary>The visitor's tile, with no outage planned: SemDesligamentoProgramadoView.</summary>
        [Fact]
        public void Desligamentos_VisitanteSemNenhum()
        {
            using var semDesligamentos = ServidorFixture.ComDados(dados => dados["Desligamentos"] = new JsonArray());
            using var app = new AppFixture(semDesligamentos);

            app.TapTexto("Não sou cliente");
            app.TapTexto("Desligamentos programados");

            Assert.Equal("SemDesligamentoProgramadoView", app.PaginaAtual);
            Assert.Contains("Não há nenhum desligamento programado.", app.Tela);
        }

        /// <summary>
        /// A UC already without power is asked first; the form takes the city and district from
        /// their search fields, refuses an empty observation, and the request it sends then shows
        /// in the service history.
        /// </summary>
        [Fact]
        public void FaltaDeEnergia_PerguntaEnviaEApareceNosServicos()
        {
            using var app = Entrar("10003", "1");

            app.TapTexto("Falta de energia");
            Assert.Contains("está sem energia", app.Tela);
            app.Executar("answer Informar");
            Assert.Equal("InformarFaltaEnergiaView", app.PaginaAtual);
            Assert.Contains("\"Vale Verde\"", app.Tela);
            app.TapTexto("Vale Verde");
            app.TypeTexto("Filtro", "serra");
            app.TapTexto("Serra Alta");
            app.TapTexto("busca (tap) \"\": \"Centro\"");
            app.TapTexto("São José");
            Assert.Contains("\"Serra Alta\"", app.Tela);
            Assert.Contains("\"São José\"", app.Tela);

            app.TapTexto("Enviar");
            Assert.Contains("O campo observação é obrigatório.", app.Tela);
            app.Executar("answer OK");
            app.TypeTexto("Observação", "Caiu o poste");
            app.TapTexto("Enviar");
            Assert.Contains("Solicitação enviada com sucesso.", app.Tela);
            app.Executar("answer OK");

            app.Executar("page 2");
            app.TapTexto("Consultar serviços");
            Assert.Contains("Em andamento — Requerente: — Maria Aparecida Souza - Ateliê — Iniciado em: — ", app.Tela);
            Assert.Contains("Descrição: — Caiu o poste - Avenida Brasil, 1500", app.Tela);

            using var semEmail = SemEmail();
            using var semEmailApp = AppFixture.Entrar(semEmail);
            semEmailApp.TapTexto("Falta de energia");
            Assert.Equal("InformarFaltaEnergiaView", semEmailApp.PaginaAtual);
            Assert.Contains("campo \"E-mail\": \"\"", semEmailApp.Tela);
        }

        /// <summary>The city halls in charge of public lighting: the search narrows them; a phone calls.</summary>
        [Fact]
        public void IluminacaoPublica_PesquisaELiga()
        {
            using var app = new AppFixture(servidor);
            app.TapTexto("Não sou cliente");

            app.TapTexto("Iluminação pública");
            app.TypeTexto("Pesquisar", "iraí");
            Assert.Contains("linha: Iraí", app.Tela);
            Assert.DoesNotContain("Seberi", app.Tela);
            app.TapTexto("imagem ImgTelefone");

            Assert.Contains("aviso: liga para (55) 3745-1288", app.Tela);
        }

        /// <summary>
        /// "Postos de atendimento" on the start screen asks for the location first; once granted,
        /// the map holds the offices' pins, from the visitor home as well.
        /// </summary>
        [Fact]
        public void Postos_TelaInicialEVisitante()
        {
            using var app = new AppFixture(servidor);

            app.TapTexto("Postos de atendimento");
            Assert.Equal("TelaInicialView", app.PaginaAtual);
            app.TapTexto("Postos de atendimento");
            Assert.Equal("PostosAtendimentoView", app.PaginaAtual);
            Assert.Contains("mapa: MATRIZ Cidade A — Rua Exemplo, 100 - Centro", app.Tela);
            Assert.Contains("mapa: CENTRO LOGÍSTICO Cidade E", app.Tela);

            app.Executar("back");
            app.TapTexto("Não sou cliente");
            app.TapTexto("Postos de atendimento");
            Assert.Equal("PostosAtendimentoView", app.PaginaAtual);
            Assert.Contains("mapa: AGÊNCIA Cidade B", app.Tela);
        }

        /// <summary>
        /// The customer's "Fale conosco" (beside the service points on the third home page): a
        /// phone, a social link and the site; the four forms are sent under the current protocol
        /// and listed in the attendance history, which said at first that there was none.
        /// </summary>
        [Fact]
        public void FaleConosco_QuatroFormulariosNoHistorico()
        {
            using var app = Entrar("20001", "5", "padaria123");
            var barra = Regex.Match(app.Tela, @"barra: M(\d+)/\d\d(\d\d)");
            app.Executar("page 2");
            app.TapTexto("Consultar atendimentos");
            Assert.Contains("Não há nenhum atendimento", app.Tela);
            app.Executar("back");
            app.Executar("page 3");
            app.TapTexto("Postos de atendimento");
            app.TapTexto("Postos de atendimento");
            Assert.Contains("mapa: MATRIZ Cidade A", app.Tela);
            app.Executar("back");

            app.TapTexto("Fale conosco");
            app.TapTexto("08000001000");
            Assert.Contains("aviso: liga para 08000001000", app.Tela);
            app.TapTexto("ImgLogoFacebook");
            Assert.Contains("aviso: abre o navegador em https://www.facebook.com/", app.Tela);
            Assert.Contains("https://www.valeverde.example", app.Tela);
            var formularios = new[] { ("Dúvidas", "Dúvida"), ("Reclamações", "Reclamação"), ("Elogios", "Elogio"), ("Sugestões", "Sugestão") };
            foreach (var (opcao, _) in formularios)
            {
                app.TapTexto(opcao);
                app.TypeTexto("texto \"" + opcao, opcao + " da padaria");
                app.TapTexto("Enviar");
                Assert.Contains(" com sucesso.", app.Tela);
                app.Executar("answer OK");
            }

            app.Executar("back");
            app.Executar("page 2");
            app.TapTexto("Consultar atendimentos");
            foreach (var (opcao, tipo) in formularios)
                Assert.Contains($"M{barra.Groups[1]}/{barra.Groups[2]} — Recebido — Requerente: — Padaria Pão Quente Ltda — Serviço: — {tipo} — Descrição: — "
                    + (tipo == "Reclamação" ? "Tarifa: " : "") + opcao + " da padaria", app.Tela);

            using var semEmail = SemEmail();
            using var semEmailApp = AppFixture.Entrar(semEmail);
            semEmailApp.Executar("page 3");
            semEmailApp.TapTexto("Fale conosco");
            foreach (var (opcao, _) in formularios)
            {
                semEmailApp.TapTexto(opcao);
                Assert.Contains("campo \"E-mail\": \"\"", semEmailApp.Tela);
                semEmailApp.Executar("back");
            }
        }

        /// <summary>
        /// "Consultar serviços" for 5 or 10 requests; a row's details show its status, and its
        /// protocol opens that protocol's history.
        /// </summary>
        [Fact]
        public void HistoricoServicos_DetalhesEProtocolo()
        {
            using var app = Entrar("10003", "1");
            app.Executar("page 2");

            app.TapTexto("Consultar serviços");
            app.Executar("pick 2 10 últimos");
            Assert.Contains("M12/26 — Em andamento", app.Tela);
            app.TapTexto("Sem energia na sala");
            Assert.Equal("DetalhesAtendimentoView", app.PaginaAtual);
            Assert.Contains("Em andamento\nData: ", app.Tela);
            app.TapTexto("M12/26");

            Assert.Contains("Protocolo M12/26", app.Tela);
            Assert.Contains("Resposta: — Equipe a caminho.", app.Tela);
        }

        /// <summary>
        /// "Consultar atendimentos": a row's details with the answer and its protocol history; the
        /// toolbar's protocol number opens the history of the current protocol.
        /// </summary>
        [Fact]
        public void HistoricoAtendimentos_DetalhesProtocoloEBarra()
        {
            using var app = Entrar("10001", "3");
            var barra = Regex.Match(app.Tela, @"barra: M(\d+)/\d\d(\d\d)");
            app.Executar("page 2");

            app.TapTexto("Consultar atendimentos");
            app.TapTexto("Dúvida");
            Assert.Contains("M11/26\nRespondido", app.Tela);
            Assert.Contains("Resposta: Informe ao seu banco", app.Tela);
            app.TapTexto("M11/26");
            Assert.Contains("Descrição: — Como cadastro o débito automático?", app.Tela);

            app.Executar("back");
            app.TapTexto("barra:");
            Assert.Equal("HistoricoAtendimento", app.PaginaAtual);
            Assert.Contains($"Protocolo M{barra.Groups[1]}/{barra.Groups[2]}\n", app.Tela);
            Assert.Contains("Abertura de protocolo", app.Tela);
        }
    }
}
