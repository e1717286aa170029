/*
 * Drives the app through the text commands of AppFixture ("page", "tap", "back", "answer", "pick",
 * typing into fields), logs in with a UC and check digit, and asserts on the rendered screen text
 * (Tela) and the current page name. All tests of the class share one ServidorFixture, so the
 * constructor clears its login type first. Entrar, AbrirDadosCadastrais, AbrirPdf and Atendimentos
 * wrap navigation that several tests repeat. Atendimentos reads back what the app sent by listing
 * the attendance records from the home page. Two tests close the phone app and reopen the same
 * data folder with "--tablet", which lands on the tablet home.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Stubs;

namespace SeldavioE2ComercialAVMobile.Tests
{
    /// <summary>
    /// The customer's jobs (issue 7): the home dashboard, debts, bills and their PDFs, the barcode,
    /// consumption history, tariff flag, reading calendar, self-reading, registration data and its
    /// changes; each from the start, logged in with a UC of the server stand-in's data file.
    /// </summary>
    public class FinanceiroTests : IClassFixture<ServidorFixture>
    {
        /// <summary>
        /// One fixture instance serves every test of this class, so any state set on its server
        /// carries over between tests.
        /// </summary>
        private readonly ServidorFixture servidor;

        public FinanceiroTests(ServidorFixture servidor)
        {
            this.servidor = servidor;
            // The fixture outlives each test, so a TipoLogin left set by an earlier test would
            // change the login type the app is told; null clears it.
            servidor.Servidor.TipoLogin = null;
        }

        /// <summary>The phone carousel and the tablet home show what GetDadosUcLogada returns.</summary>
        [Fact]
        public void Painel_MostraOsDadosDaUcNoCelularENoTablet()
        {
            // The data folder is kept after the phone session is disposed, so the tablet session
            // can reopen it.
            string pasta;
            using (var app = Entrar())
            {
                // "[4]" is the tap index of the tile in the screen listing, and "2" is the count
                // of open bills, matching the two rows checked in
                // Debitos_ListaAsFaturasEmAbertoComOTotal.
                Assert.Contains("[4] imagem ImgHomeDebitos — 2 — Débitos", app.Tela);
                // UC 10001 shows no alert tile; UC 10003 at the end of this test does.
                Assert.DoesNotContain("iconeAlertTile", app.Tela);
                // A pattern is used so the check does not depend on the exact hours shown.
                Assert.Matches(@"\d\d:\d\d - \d\d:\d\d — Desligamentos programados", app.Tela);
                Assert.Contains("imagem ImgNotificacaoPendente", app.Tela);
                // The carousel's second page holds the last-bill and self-reading tiles.
                app.Executar("page 2");
                Assert.Contains("R$ 251,38 — Última fatura", app.Tela);
                Assert.Contains("Leitura kWh atual 20.270 — Auto Leitura", app.Tela);
                pasta = app.PastaDados;
            }
            // Reopening the same folder with "--tablet" must open HomePageTabletView directly,
            // with no login step.
            using (var app = new AppFixture(servidor, pasta, "--tablet"))
            {
                Assert.Equal("HomePageTabletView", app.PaginaAtual);
                // The tablet home shows on one page what the phone spreads over its carousel
                // pages.
                foreach (var texto in new[] { "2 — Débitos", "— Desligamentos programados", "R$ 251,38 — Última fatura", "Leitura kWh atual 20.270", "Próxima leitura", "ImgNotificacaoPendente" })
                    Assert.Contains(texto, app.Tela);
            }
            // UC 10003 with digit 1 is the UC expected to show the power-outage alert tile.
            using (var app = Entrar("10003", "1"))
                Assert.Contains("imagem iconeAlertTile — Falta de energia", app.Tela);
        }

        [Fact]
        public void Debitos_ListaAsFaturasEmAbertoComOTotal()
        {
            using var app = Entrar();
            app.TapTexto("Débitos");

            Assert.Equal("DebitosView", app.PaginaAtual);
            // Expects one row per open bill, and the total is their sum: 252,00 + 251,38 = 503,38.
            Assert.Equal(2, Regex.Matches(app.Tela, "linha: .* — Vencimento — ").Count);
            Assert.Contains("Valor — R$ 252,00", app.Tela);
            Assert.Contains("Valor — R$ 251,38", app.Tela);
            Assert.Contains("Valor total: R$ 503,38", app.Tela);
        }

        /// <summary>
        /// A debt row, "Última fatura" and a month of the history open the bill with its items under
        /// their classification; a class-5 item (Juros de mora) is listed under Outros.
        /// </summary>
        [Fact]
        public void DadosFatura_AbreDoDebitoDaUltimaFaturaEDoHistorico()
        {
            using var app = Entrar();
            app.TapTexto("Débitos");
            // "linha: " matches the first row, which is the 252,00 bill.
            app.TapTexto("linha: ");
            Assert.Equal("DadosFaturaView", app.PaginaAtual);
            Assert.Contains("Total a pagar R$ 252,00", app.Tela);
            // Items appear under their class headers in this order, and they add up to the total:
            // 195,13 + 17,40 + 35,12 + 4,35 = 252,00.
            Assert.Contains("Energia\nConsumo de energia (247 kWh) 195,13\nConvenios\nContribuição de iluminação pública 17,40\nICMS\nICMS 35,12\nOutros\nMulta por atraso 4,35", app.Tela);

            // Two backs leave DadosFaturaView and then DebitosView to return home.
            app.Executar("back");
            app.Executar("back");
            app.Executar("page 2");
            app.TapTexto("Última fatura");
            Assert.Equal("DadosFaturaView", app.PaginaAtual);
            Assert.Contains("Total a pagar R$ 251,38", app.Tela);
            Assert.Contains("Energia\nConsumo de energia (251 kWh) 198,29", app.Tela);

            app.Executar("back");
            app.Executar("page 1");
            app.TapTexto("Histórico de consumo");
            // Taps the control numbered one above the one Numero finds for the month whose value
            // is 255,45.
            app.Executar("tap " + (app.Numero("— 255,45") + 1));
            Assert.Equal("DadosFaturaView", app.PaginaAtual);
            // This month's bill carries a class-5 item, which must be listed under the Outros
            // header.
            Assert.Contains("ICMS 36,12\nOutros\nJuros de mora 1,27", app.Tela);
        }

        /// <summary>The PDF icon of DebitosView, DadosFaturaView and CodigoBarraView saves the server's PDF and opens it.</summary>
        [Fact]
        public void PdfFatura_AbreDosDebitosDaFaturaEDoCodigoDeBarras()
        {
            using var app = Entrar();
            app.TapTexto("Débitos");
            // DebitosView's PDF icon gives the bill with its invoice number.
            Assert.Contains("Nota fiscal 001000102", AbrirPdf(app, "ImgSegundaVia"));
            app.TapTexto("linha: ");
            Assert.Contains("Total R$ 252,00", AbrirPdf(app, "ImgSegundaVia"));
            // The barcode icon is on DadosFaturaView, which is still the current page after the
            // PDF was opened.
            app.TapTexto("ImgBarcode");
            Assert.Equal("CodigoBarraView", app.PaginaAtual);
            Assert.Contains("FATURA DE ENERGIA", AbrirPdf(app, "ImgSegundaVia"));
        }

        /// <summary>Each legend and the whole digitable line are copied; "PDF do código" opens the slip.</summary>
        [Fact]
        public void CodigoBarra_CopiaAsLinhasEAbreOPdfDoCodigo()
        {
            using var app = Entrar();
            app.TapTexto("Débitos");
            app.TapTexto("ImgBarcode");
            Assert.Equal("CodigoBarraView", app.PaginaAtual);
            // Captures the value of each unlabeled, disabled field together with the tap index of
            // the copy icon that follows it; the digitable line is shown as four such pieces.
            var legendas = Regex.Matches(app.Tela, "campo \"\": \"([^\"]+)\" \\(desativado\\)\n\\[(\\d+)\\] imagem ImgCopiar").ToList();
            Assert.Equal(4, legendas.Count);
            foreach (var legenda in legendas)
            {
                // Each copy shows a notice with exactly the field's text; "answer OK" dismisses it
                // before the next tap.
                Assert.Contains("aviso: copiado: " + legenda.Groups[1].Value + "\n", app.Executar("tap " + legenda.Groups[2].Value));
                app.Executar("answer OK");
            }
            // The full line must equal the four pieces joined by single spaces.
            var linha = string.Join(" ", legendas.Select(l => l.Groups[1].Value));
            Assert.Contains("aviso: copiado: " + linha + "\n", app.TapTexto("Código completo"));
            app.Executar("answer OK");

            // The slip PDF must contain that same joined line after a label ending in "vel: ".
            Assert.Contains("vel: " + linha, AbrirPdf(app, "PDF do código"));
        }

        [Fact]
        public void EntendaSuaConta_AbreDosDebitos()
        {
            using var app = Entrar();
            app.TapTexto("Débitos");
            app.TapTexto("Entenda sua conta.");
            Assert.Equal("EntendaSuaContaView", app.PaginaAtual);
            app.TapTexto("ImgEntendaSuaConta");
            Assert.Equal("UseImageViewer", app.PaginaAtual);
        }

        /// <summary>The table, the comparison chart (a series a year) and the evolution chart, for 12 and 24 months.</summary>
        [Fact]
        public void HistoricoConsumo_MostraTabelaEGraficosDe12E24Meses()
        {
            using var app = Entrar();
            app.TapTexto("Histórico de consumo");
            // The default period lists 12 months as MM/yyyy rows.
            Assert.Equal(12, Regex.Matches(app.Tela, @"linha: \d\d/\d{4} — ").Count);
            Assert.Contains("Outras cobranças R$ 5,62", app.Tela);
            app.Executar("page 2");
            // The comparison chart must have exactly two series, each named by a year, with 12
            // points each: eleven "label value, " pairs and a last pair.
            Assert.Equal(2, Regex.Matches(app.Tela, "gráfico \"\\d{4}\": (\\S+ \\d+, ){11}\\S+ \\d+\n").Count);
            app.Executar("page 3");
            // The evolution chart shows 12 "/yyyy value" points.
            Assert.Equal(12, Regex.Matches(app.Tela, @"/\d{4} \d+").Count);

            // Choosing the 24-month period on control 2 must update both the chart on this page
            // and the table on page 1.
            app.Executar("pick 2 Período de 24 meses");
            Assert.Equal(24, Regex.Matches(app.Tela, @"/\d{4} \d+").Count);
            app.Executar("page 1");
            Assert.Equal(24, Regex.Matches(app.Tela, @"linha: \d\d/\d{4} — ").Count);
        }

        [Fact]
        public void Bandeira_MostraABandeiraDoMesEAbreOLink()
        {
            using var app = Entrar();
            app.Executar("page 3");
            app.TapTexto("Bandeiras tarifárias");
            // The month selects one digit of the string, and subtracting '1' gives the index into
            // the flag names. For example, in May (month 5) the fifth character is '2', which
            // gives index 1, so Amarela is expected.
            var bandeira = new[] { "Verde", "Amarela", "Vermelha" }["111123332211"[DateTime.Today.Month - 1] - '1'];
            Assert.Contains("Bandeira atual:\nimagem ImgBandeira" + bandeira + "\n", app.Tela);

            // "Mais informações" must hand the tariff-flag page to the browser.
            Assert.Contains("abre o navegador em http://www.aneel.gov.br/bandeiras-tarifarias", app.TapTexto("Mais informações"));
        }

        /// <summary>
        /// The twelve months from the current one, each under its own month, also where reading day
        /// 31 falls on a Sunday and the reading moves into the next month.
        /// </summary>
        [Fact]
        public void CalendarioLeitura_MostraAsProximasLeituras()
        {
            // A separate server whose first UC reads on day 31, disposed at the end of the test;
            // the shared fixture's data stays unchanged.
            using var dia31 = ServidorFixture.ComDados(dados => dados["Ucs"][0]["DiaLeitura"] = 31);
            using var app = AppFixture.Entrar(dia31);
            app.Executar("page 3");
            app.TapTexto("Calendário de leitura");

            Assert.Equal("CalendarioLeituraView", app.PaginaAtual);
            // Starting from the first day of the current month, each of the next 12 months must
            // appear once and in order. A reading moved into the following month must therefore
            // still be listed under its own month.
            var mes = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            // InvariantCulture keeps "/" as the separator; a culture-specific format would replace
            // it with that culture's date separator.
            Assert.Equal(Enumerable.Range(0, 12).Select(i => mes.AddMonths(i).ToString("MM/yyyy", CultureInfo.InvariantCulture)),
                Regex.Matches(app.Tela, @"linha: (\d\d/\d{4}) — \d\d/\d\d/\d{4} — \d\d/\d\d/\d{4}").Select(m => m.Groups[1].Value));
        }

        /// <summary>
        /// With reactive reading the kvarh field is asked for as well and sent; a UC without
        /// self-reading gets the last bill from the tile instead.
        /// </summary>
        [Fact]
        public void AutoLeitura_EnviaKwhEKvarh_SemAutoLeituraAbreAFatura()
        {
            // UC 10003 uses reactive reading, so its form asks for kVArh as well as kWh.
            using (var app = Entrar("10003", "1"))
            {
                app.Executar("page 2");
                app.TapTexto("Auto Leitura");
                Assert.Equal("AutoLeituraView", app.PaginaAtual);
                app.TypeTexto("Leitura kWh", "96100");
                // Sending with kWh filled in but kVArh empty is refused with this alert.
                Assert.Contains("Campo leitura kVArh deve ser preenchido.", app.TapTexto("Enviar"));
                app.Executar("answer OK");
                app.TypeTexto("Leitura kVArh", "120");
                Assert.Contains("Leitura informada com sucesso!", app.TapTexto("Enviar"));
                app.Executar("answer OK");
                // The attendance record shows both readings exactly as sent.
                Assert.Contains("Leitura informada: 96100 kWh, 120 kvarh", Atendimentos(app));
            }
            // UC 10002 has no self-reading, so its reading tile opens the last bill instead.
            using (var app = Entrar("10002", "8"))
            {
                app.Executar("page 2");
                Assert.DoesNotContain("Auto Leitura", app.Tela);
                app.TapTexto("Leitura kWh atual");
                Assert.Equal("DadosFaturaView", app.PaginaAtual);
                Assert.Contains("Total a pagar R$ 117,15", app.Tela);
            }
        }

        [Fact]
        public void DadosCadastrais_JuntaBairroEMunicipioDasTabelasLocais()
        {
            using var app = AbrirDadosCadastrais();
            Assert.Contains("UC 10001\nNome Maria Aparecida Souza", app.Tela);
            // District and municipality are shown by name, next to each other.
            Assert.Contains("Bairro Jardim das Flores\nMunicípio Vale Verde", app.Tela);
        }

        [Fact]
        public void AlterarFone_EnviaOTelefoneNovo()
        {
            using var app = AbrirDadosCadastrais();
            app.TapTexto("ImgEditar");
            Assert.Equal("AlterarFoneView", app.PaginaAtual);
            // The quotes match the field labelled exactly "Telefone". It is cleared first so that
            // sending triggers the required-field alert.
            app.TypeTexto("\"Telefone\"", "");
            Assert.Contains("O campo telefone é obrigatório.", app.TapTexto("Enviar"));
            app.Executar("answer OK");
            app.TypeTexto("\"Telefone\"", "33334444");
            Assert.Contains("Solicitação de atualização do telefone enviada com sucesso.", app.TapTexto("Enviar"));
            app.Executar("answer OK");
            Assert.Equal("DadosCadastraisView", app.PaginaAtual);
            // The app prefixes the area code to the eight typed digits (33334444 becomes
            // 4333334444) and resends the mobile number unchanged.
            Assert.Contains("para 4333334444, celular 43900000101 para 43900000101", Atendimentos(app));
        }

        [Fact]
        public void AlterarEmail_EnviaOEmailNovo()
        {
            using var app = AbrirDadosCadastrais();
            // The third ImgEditar (index 2) is the e-mail's edit icon; the regex captures its tap
            // number.
            app.Executar("tap " + Regex.Matches(app.Tela, @"\[(\d+)\] imagem ImgEditar")[2].Groups[1].Value);
            Assert.Equal("AlterarEmailView", app.PaginaAtual);
            // An address with a doubled "@" must be rejected as invalid.
            app.TypeTexto("\"E-mail\"", "maria@@example");
            app.TypeTexto("Confirmar e-mail", "maria@@example");
            Assert.Contains("E-mail informado não é válido.", app.TapTexto("Enviar"));
            app.Executar("answer OK");
            app.TypeTexto("\"E-mail\"", "maria.nova@example.com");
            app.TypeTexto("Confirmar e-mail", "maria.nova@example.com");
            Assert.Contains("Solicitação de atualização do e-mail enviada com sucesso!", app.TapTexto("Enviar"));
            app.Executar("answer OK");
            Assert.Contains("para maria.nova@example.com", Atendimentos(app));
        }

        /// <summary>From the registration data, and from the tablet home's tile.</summary>
        [Fact]
        public void EnvioFaturaEmail_EnviaOPedido()
        {
            string pasta;
            using (var app = AbrirDadosCadastrais())
            {
                // This opens the e-mail bill request from the registration data page.
                app.TapTexto("Deseja receber a fatura por e-mail?");
                Assert.Equal("EnvioFaturaEmailView", app.PaginaAtual);
                app.TypeTexto("\"E-mail\"", "fatura@example.com");
                app.TypeTexto("Confirmar e-mail", "fatura@example.com");
                Assert.Contains("Solicitação de envio da fatura por e-mail enviada com sucesso!", app.TapTexto("Enviar"));
                app.Executar("answer OK");
                Assert.Contains("Enviar a fatura para fatura@example.com", Atendimentos(app));
                pasta = app.PastaDados;
            }
            using (var app = new AppFixture(servidor, pasta, "--tablet"))
            {
                // The same request from the tablet home's tile.
                app.TapTexto("Enviar fatura por e-mail");
                Assert.Equal("EnvioFaturaEmailView", app.PaginaAtual);
                // The tablet form comes prefilled with the account holder's name as requester.
                Assert.Contains("campo \"Requerente\": \"Maria Aparecida Souza\"", app.Tela);
            }
        }

        /// <summary>
        /// Defaults to UC 10001 with check digit 3, the UC that most tests use.
        /// </summary>
        private AppFixture Entrar(string uc = "10001", string digito = "3") => AppFixture.Entrar(servidor.Servidor, uc, digito);

        private AppFixture AbrirDadosCadastrais()
        {
            // The caller owns the returned app and disposes it.
            var app = Entrar();
            app.Executar("page 3");
            app.TapTexto("Dados cadastrais");
            Assert.Equal("DadosCadastraisView", app.PaginaAtual);
            return app;
        }

        /// <summary>
        /// Taps the PDF control (again, once the storage permission was asked for), confirms the
        /// download and returns the text of the PDF opened from the app's external files folder.
        /// </summary>
        private static string AbrirPdf(AppFixture app, string controle)
        {
            // The first tap may be consumed by the storage-permission request. If no question
            // alert appears, the control is tapped again.
            if (!app.TapTexto(controle).Contains("ALERTA PERGUNTA"))
                app.TapTexto(controle);
            // "answer SIM" confirms the download; the path is taken from the notice that opens the
            // file.
            var arquivo = Regex.Match(app.Executar("answer SIM"), "aviso: abre o PDF (.+)\n").Groups[1].Value;
            // The saved PDF must be inside the app's external files folder.
            Assert.StartsWith(Path.Combine(app.PastaDados, "externo"), arquivo);
            // Latin1 maps every byte to one character, so the raw PDF text can be searched without
            // decoding errors.
            return File.ReadAllText(arquivo, Encoding.Latin1);
        }

        /// <summary>Goes back to the home and opens "Consultar atendimentos", where what the app sent shows.</summary>
        private static string Atendimentos(AppFixture app)
        {
            // Goes back until the phone home page is the current page, however deep the test has
            // navigated.
            while (!app.Tela.Contains("> HomePageView >"))
                app.Executar("back");
            app.Executar("page 2");
            // Returns the screen text after the tap, which lists the records the server received.
            return app.TapTexto("Consultar atendimentos");
        }
    }
}
