// Stand-in for the app's Web API and its push server (see README "Server stand-in"): one ASP.NET
// Core minimal API on loopback that answers every endpoint the app calls from its data file.
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace Stubs
{
    /// <summary>
    /// The stand-in server: the Web API under /agenciavirtual/api/ and the push server under
    /// /push/api/, answering from a <see cref="Dados"/> loaded from the data file (or the state
    /// file, when one is given and exists) and storing what the app posts.
    /// </summary>
    public sealed class Servidor : IDisposable
    {
        static readonly JsonSerializerOptions Json = new JsonSerializerOptions { PropertyNameCaseInsensitive = true, WriteIndented = true };
        static readonly string[] TiposReclamacao = { "", "Tarifa", "Faturas", "Corte indevido", "Atendimento", "Prazos", "Tensão de fornecimento",
            "Instalação interna", "Danos elétricos", "Falta de agência ou posto", "Alteração cadastral", "Variação de consumo", "Erro de leitura",
            "Apresentação e entrega da conta", "Valores mínimos faturáveis", "Cobrança de irregularidade", "Outros" };

        readonly Dados dados;
        readonly string arquivoEstado;
        readonly SemaphoreSlim fila = new SemaphoreSlim(1);

        /// <summary>The data file beside the program.</summary>
        public static string ArquivoDadosPadrao => Path.Combine(AppContext.BaseDirectory, "dados.json");

        public WebApplication App { get; private set; }

        /// <summary>The address it listens on, e.g. http://127.0.0.1:5080 (the real port when 0 was asked).</summary>
        public string Endereco { get; private set; }

        /// <summary>What VariaveisAmbiente.WebApiEndereco must hold to reach it.</summary>
        public string WebApiEndereco => Endereco + "/agenciavirtual/api/";

        /// <summary>What VariaveisAmbiente.ServidorPushApi must hold to reach it.</summary>
        public string ServidorPushApi => Endereco + "/push/api/";

        /// <summary>The login type that GetTipoLogin reports; null for the data file's.</summary>
        public int? TipoLogin { get; set; }

        int TipoAtual => TipoLogin ?? dados.TipoLogin;

        Servidor(string arquivoDados, string arquivoEstado)
        {
            this.arquivoEstado = arquivoEstado;
            var arquivo = arquivoEstado != null && File.Exists(arquivoEstado) ? arquivoEstado : arquivoDados ?? ArquivoDadosPadrao;
            dados = JsonSerializer.Deserialize<Dados>(File.ReadAllText(arquivo), Json);
            foreach (var registro in dados.Registros.Where(r => r.DataHora == default))
                registro.DataHora = DateTime.Now.AddHours(registro.Horas);
        }

        /// <summary>
        /// Starts the server on <paramref name="url"/> (http://127.0.0.1:0 picks a free port) and
        /// returns once it listens. Dispose stops it.
        /// </summary>
        public static Servidor Iniciar(string url, string arquivoDados = null, string arquivoEstado = null, int? tipoLogin = null)
        {
            var servidor = new Servidor(arquivoDados, arquivoEstado) { TipoLogin = tipoLogin };
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.WebHost.UseUrls(url);
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
            servidor.App = builder.Build();
            servidor.Mapear();
            servidor.App.StartAsync().GetAwaiter().GetResult();
            servidor.Endereco = servidor.App.Urls.First();
            return servidor;
        }

        public void Dispose()
        {
            App.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)App).Dispose();
        }

        void Mapear()
        {
            // One request at a time, and the push paths that the app sends as "api//Equipamento"
            // are routed as "api/Equipamento".
            App.Use(async (contexto, proximo) =>
            {
                contexto.Request.Path = new PathString(Regex.Replace(contexto.Request.Path.Value, "/{2,}", "/"));
                await fila.WaitAsync();
                try { await proximo(contexto); }
                finally { fila.Release(); }
            });
            App.UseRouting();
            var api = App.MapGroup("/agenciavirtual/api");
            var push = App.MapGroup("/push/api");

            api.MapGet("Regioes/GetTodosMobile", () => dados.Regioes);
            api.MapGet("Bairros/GetTodosMobile", () => dados.Bairros);
            api.MapGet("Empresas/GetSincronismoMobile", () => dados.Empresa);
            api.MapGet("FaturaBase/GetBandeiraTarifariaMes", () => dados.Bandeiras[DateTime.Today.Month - 1]);

            api.MapGet("Logins/GetTipoLogin", () => TipoAtual);
            api.MapGet("Logins/GetValidaLoginMobile", (HttpRequest r) =>
            {
                var validos = Validar(r);
                return validos == null ? Erro("Login inválido.")
                    : Results.Json(validos.Select(v => LoginUc(v.Uc, v.Login, Texto(r, "senha"), Texto(r, "email"), Texto(r, "cpfCnpj"))));
            });
            api.MapPost("Logins/PostRegistroConta", (Cadastro c) =>
            {
                var uc = dados.Ucs.FirstOrDefault(u => u.CodigoUc == c.CodigoUc);
                if (uc == null || (TipoAtual == 1 && c.Digito != uc.Digito))
                    return Erro("UC ou dígito não confere.");
                if (!string.IsNullOrEmpty(c.Cnpj) && Digitos(c.Cnpj) != Digitos(uc.CpfCnpj))
                    return Erro("CPF/CNPJ não confere com o titular da UC.");
                if (dados.Logins.Any(l => l.Ucs.Contains(uc.CodigoUc)))
                    return Erro("Esta UC já possui cadastro.");
                var login = NovoLogin(c.Email, c.Senha, c.Cnpj, c.Nome, new List<int> { uc.CodigoUc });
                return login == null ? Erro("E-mail já cadastrado.") : Results.Json(new[] { LoginUc(uc, login, c.Senha, c.Email, c.Cnpj) });
            });
            api.MapPost("LoginsEmail/PostRegistroConta", (Cadastro c) =>
            {
                // No e-mail is sent here: the account is active at once, with the UCs whose holder
                // has the CPF/CNPJ given.
                var documento = Digitos(c.CpfCnpj);
                var ucs = dados.Ucs.Where(u => documento != "" && Digitos(u.CpfCnpj) == documento).Select(u => u.CodigoUc).ToList();
                var login = NovoLogin(c.Email, c.Senha, c.CpfCnpj, c.Nome, ucs);
                return login == null ? Erro("E-mail já cadastrado.") : Results.Json(new { c.Email, c.Nome, c.CpfCnpj, c.Senha, Situacao = 3 });
            });

            api.MapGet("AtendWeb/GetNovoAtendMobile", (HttpRequest r) =>
            {
                int? codigoUc = null;
                if (Texto(r, "uc") != "" || Texto(r, "email") != "")
                {
                    var validos = Validar(r);
                    if (validos == null || validos.Count == 0)
                        return Erro("Login inválido.");
                    codigoUc = validos[0].Uc.CodigoUc;
                }
                // The app shows an Id as M{number}/{yy} (Utils.FormatterProtocolo): the Id is the
                // yearly number followed by the year's two digits. It keys its stored protocols by
                // Id and takes the highest as the last, so Ids grow through the year, after those of
                // the data file's history (the state file keeps them across restarts).
                var agora = DateTime.Now;
                var anual = dados.Protocolos.Where(p => p.Ano == agora.Year).Select(p => p.CodigoAtendWebAnual)
                    .Concat(dados.Registros.Where(r => r.CodigoAtendWeb % 100 == agora.Year % 100).Select(r => r.CodigoAtendWeb / 100))
                    .DefaultIfEmpty().Max() + 1;
                var protocolo = new Protocolo
                {
                    Id = anual * 100 + agora.Year % 100,
                    Ano = agora.Year,
                    CodigoAtendWebAnual = anual,
                    CodigoUc = codigoUc,
                    DataProtocolo = agora
                };
                dados.Protocolos.Add(protocolo);
                Salvar();
                return Results.Json(new { AtendWeb = new { protocolo.Id, protocolo.Ano, protocolo.CodigoAtendWebAnual, OrigemAtendimento = 1, protocolo.DataProtocolo } });
            });
            api.MapGet("HistoricoAtendWeb/GetTodosAtendimentoMobile", (HttpRequest r) =>
                dados.Registros.Where(x => Numero(r, "iduc") != 0 ? x.CodigoUc == Numero(r, "iduc") : x.CodigoAtendWeb == Numero(r, "idatendWebConf"))
                    .OrderByDescending(x => x.DataHora).Take(Numero(r, "qtdeAtendimento"))
                    .Select(x => new { Nome = x.Requerente, x.Observacao, NomeStatus = Situacao(x), x.DataHora, x.CodigoAtendWeb, x.NomeTipo, x.Solicitacao }));
            api.MapGet("ProtocoloWeb/GetDadosProtocoloWebMobile", (HttpRequest r) =>
            {
                var id = Numero(r, "idprotocolo");
                return dados.Protocolos.Where(p => p.Id == id)
                    .Select(p => new { Data = p.DataProtocolo, NomeTipo = "Abertura de protocolo", Solicitacao = $"Protocolo M{p.CodigoAtendWebAnual}/{p.Ano} aberto pelo aplicativo", Observacao = "" })
                    .Concat(dados.Registros.Where(x => x.CodigoAtendWeb == id).OrderBy(x => x.DataHora)
                        .Select(x => new { Data = x.DataHora, x.NomeTipo, x.Solicitacao, x.Observacao }));
            });
            api.MapGet("HistoricoSolicitacoes/GetHistoricoSolicitacoesMobile", (HttpRequest r) =>
                dados.Registros.Where(x => x.TipoServico != null && x.CodigoUc == Numero(r, "iduc"))
                    .OrderByDescending(x => x.DataHora).Take(Numero(r, "qtdeServicos"))
                    .Select(x => new { x.CodigoAtendWeb, NomeSituacao = Situacao(x), DataSol = x.DataHora, Descricao = x.Solicitacao, NomeServico = x.NomeTipo, x.Requerente, CodigoUc = x.CodigoUc ?? 0 }));

            api.MapGet("UcLogadaMobile/GetDadosUcLogada", (HttpRequest r) => ComUc(r, "iduc", uc =>
            {
                var contas = Conta.Calcular(uc, dados.Tarifa);
                var ultima = contas.LastOrDefault(c => c.Energia);
                return new
                {
                    UcPossuiFaltaEnergia = SemEnergia(uc.CodigoUc) != null,
                    QtdeDebitosUc = contas.Count(c => c.Fatura.Aberta),
                    DesligProgramado = Desligamentos(uc.CodigoUc, true).Select(d => new { d.DataInicio, d.DataFinal }),
                    UltimaFatura = ultima == null ? null : new { Vcto = ultima.Vencimento, ultima.Valor, Pago = !ultima.Fatura.Aberta, CodigoFatura = ultima.Fatura.Id },
                    LeituraAtualKwh = LeituraAtual(uc),
                    PossuiAutoLeitura = uc.AutoLeitura,
                    ProximaLeitura = Conta.DataLeitura(uc, Conta.UltimoMesLido(uc).AddMonths(1)),
                    BandeiraAtual = dados.Bandeiras[DateTime.Today.Month - 1],
                    QtdeNotificacoes = Notificacoes(uc.CodigoUc).Count,
                    CodigoFaturaLeituraAtual = ultima?.Fatura.Id ?? 0,
                    UcPossuiLeituraReativa = uc.Reativa
                };
            }));
            api.MapGet("UcLogadaMobile/GetVerificarSeUcEstaSemEnergia", (HttpRequest r) =>
            {
                var pedido = SemEnergia(Numero(r, "iduc"));
                return new { SemEnergia = pedido != null, CodigoSolicitacao = pedido?.CodigoAtendWeb ?? 0, PrevisaoRetorno = pedido == null ? new DateTime(1900, 1, 1) : Previsao(pedido) };
            });
            api.MapGet("UcConsumidor/GetUcPossuiLeituraKvarh", (HttpRequest r) => ComUc(r, "iduc", uc => uc.Reativa));
            api.MapGet("CalendarioLeitura/GetCalendarioLeituraPorUc", (HttpRequest r) => ComUc(r, "codigoUc", uc =>
                Enumerable.Range(0, 12).Select(i => new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(i))
                    .Select(m => new { CompetenciaStr = Conta.MesAno(m), LeituraStr = Conta.Data(Conta.DataLeitura(uc, m)), ApresentacaoStr = Conta.Data(Conta.DataLeitura(uc, m).AddDays(2)) })));
            api.MapGet("DesligamentosProgramados/GetDesligProgramadoMobile", (HttpRequest r) =>
            {
                var rua = dados.Ucs.FirstOrDefault(u => u.CodigoUc == Numero(r, "codigoUc"))?.CodigoRua;
                return Desligamentos(Numero(r, "codigoUc"), bool.TryParse(Texto(r, "somenteDesligUc"), out var s) && s).Select(d => new
                {
                    d.DataInicio,
                    d.DataFinal,
                    d.Desligamento.CodigoRegiao,
                    d.Desligamento.CodigoBairro,
                    Ruas = d.Desligamento.Ruas.Select(c => new { CodigoRua = c, NomeRua = dados.Ruas.First(x => x.CodigoRua == c).Nome, RuaUc = c == rua })
                });
            });

            api.MapGet("UcLogadaMobile/GetDebitosPendentesUc", (HttpRequest r) => ComUc(r, "iduc", uc =>
                Conta.Calcular(uc, dados.Tarifa).Where(c => c.Fatura.Aberta).OrderBy(c => c.Vencimento).Select(c => new
                {
                    c.Fatura.Id,
                    ValorTotal = c.Valor,
                    Vcto = c.Vencimento,
                    uc.CodigoConsumidor,
                    AnoMesOriginal = c.Competencia,
                    TipoFatura = c.Fatura.Tipo
                })));
            api.MapGet("UcLogadaMobile/GetRecuperarFatura", (HttpRequest r) => ComFatura(r, "id", c => Results.Json(new
            {
                c.Fatura.Id,
                c.ProximaLeitura,
                c.Apresentacao,
                DiasConsumo = (c.Leitura - c.LeituraAnterior).Days,
                DataLeituraAtual = c.Leitura,
                DataLeituraAnterior = c.LeituraAnterior,
                ValorFatura = c.Valor,
                c.Vencimento,
                NumeroFiscalStr = c.Fatura.Id.ToString("D9"),
                c.Uc.CodigoUc,
                AnoMesOriginal = c.Competencia,
                c.Pagto,
                c.Itens
            })));
            api.MapGet("UcLogadaMobile/GetCodigoBarraFaturaMobile", (HttpRequest r) => ComFatura(r, "id", c =>
            {
                var codigo = c.CodigoBarras(dados.Tarifa);
                return Results.Json(new
                {
                    NumeroFiscalStr = c.Fatura.Id.ToString("D9"),
                    NumeroFiscal = c.Fatura.Id,
                    c.Vencimento,
                    ValorFatura = c.Valor,
                    Legenda1 = codigo.Linha[0],
                    Legenda2 = codigo.Linha[1],
                    Legenda3 = codigo.Linha[2],
                    Legenda4 = codigo.Linha[3],
                    Legenda5 = codigo.Linha.ElementAtOrDefault(4),
                    LinhaDigitavel = string.Join(" ", codigo.Linha),
                    codigo.Barra,
                    RecebeBloqueto = c.Uc.Bloqueto ? "S" : "N",
                    AnoMesOriginal = c.Competencia
                });
            }));
            api.MapGet("HistoricoFaturas/GetEmiteFaturaMobile", (HttpRequest r) =>
                ComFatura(r, "idcodFatura", c => Results.File(c.PdfFatura(dados, EnderecoUc(c.Uc)), "application/pdf")));
            api.MapGet("HistoricoFaturas/GetBarraFaturaPDF", (HttpRequest r) =>
                ComFatura(r, "idcodFatura", c => Results.File(c.PdfBloqueto(dados), "application/pdf")));
            api.MapGet("HistoricoFaturas/GetHistoricoFaturasMobile", (HttpRequest r) => ComUc(r, "iduc", uc =>
            {
                var contas = Periodo(uc, r);
                var energia = contas.Where(c => c.Energia).ToList();
                decimal Soma(Func<Item, bool> filtro) => energia.SelectMany(c => c.Itens).Where(filtro).Sum(i => i.Valor);
                return new
                {
                    TotEnergia = Soma(i => i.Classificacao == 1 || i.Classificacao == 4),
                    TotCobTerceiros = Soma(i => i.Classificacao == 3),
                    TotOutrasCob = Soma(i => i.Classificacao == 2 || i.Classificacao > 4),
                    TotOutrasFat = contas.Where(c => !c.Energia).Sum(c => c.Valor),
                    MediaKwh = energia.Count == 0 ? 0 : Math.Round((decimal)energia.Average(c => c.Fatura.Kwh), 2),
                    Faturas = contas.OrderByDescending(c => c.Competencia).Select(c => new
                    {
                        c.Fatura.Id,
                        KwhFaturado = c.Fatura.Kwh.ToString(),
                        KwhReal = c.Fatura.Kwh,
                        ValorTotal = c.Valor,
                        FaturaPaga = c.Fatura.Aberta ? "N" : "S",
                        c.Pagto,
                        Vcto = c.Vencimento,
                        AnoMesOriginal = c.Competencia,
                        TipoFatura = c.Fatura.Tipo
                    })
                };
            }));
            api.MapGet("HistoricoConsumo/GetTodosPorAnosMobile", (HttpRequest r) => ComUc(r, "iduc", uc =>
            {
                var contas = Conta.Calcular(uc, dados.Tarifa).Where(c => c.Energia).ToList();
                return Enumerable.Range(DateTime.Today.Year - Numero(r, "quantAnos"), Numero(r, "quantAnos") + 1).Select(ano => new
                {
                    Ano = ano,
                    HistoricoConsumoMes = contas.Where(c => c.Competencia.Year == ano).Select(Consumo)
                });
            }));
            api.MapGet("HistoricoConsumo/GetDadosGraficoEvolucaoConsumo", (HttpRequest r) =>
                ComUc(r, "iduc", uc => Periodo(uc, r).Where(c => c.Energia).Select(Consumo)));

            api.MapPost("Duvidas/Post", (Envio e) => Registrar(e, "Dúvida", e.Requerente, e.Observacao, "", "Recebido"));
            api.MapPost("Elogios/Post", (Envio e) => Registrar(e, "Elogio", e.Requerente, e.Observacao, "", "Recebido"));
            api.MapPost("Sugestoes/Post", (Envio e) => Registrar(e, "Sugestão", e.Requerente, e.Observacao, "", "Recebido"));
            api.MapPost("Reclamacoes/Post", (Envio e) =>
                Registrar(e, "Reclamação", null, $"{TiposReclamacao.ElementAtOrDefault(e.Tipo) ?? "Outros"}: {e.Observacao}", "", "Recebido"));
            api.MapPost("EnvioEmail/Post", (Envio e) =>
                Registrar(e, "Envio de fatura por e-mail", e.Requerente, $"Enviar a fatura para {e.Email}. {e.Observacao}".Trim(), $"A fatura será enviada para {e.Email}.", "Concluído"));
            api.MapPost("AutoLeitura/Post", (Envio e) =>
                Registrar(e, "Autoleitura", null, $"Leitura informada: {e.LeituraKwh} kWh" + (e.LeituraKvarh > 0 ? $", {e.LeituraKvarh} kvarh" : ""), "Leitura registrada para o faturamento.", "Concluído"));
            api.MapPost("TrocaFone/Post", (Envio e) =>
            {
                var uc = dados.Ucs.FirstOrDefault(u => u.CodigoUc == e.CodigoUc);
                if (uc != null)
                {
                    uc.Fone = e.Fone;
                    uc.FoneCelular = e.FoneCelular;
                }
                return Registrar(e, "Troca de telefone", null, $"Telefone {e.FoneAnt} para {e.Fone}, celular {e.FoneCelularAnt} para {e.FoneCelular}", "Cadastro atualizado.", "Concluído");
            });
            api.MapPost("TrocaEmail/Post", (Envio e) =>
            {
                var uc = dados.Ucs.FirstOrDefault(u => u.CodigoUc == e.CodigoUc);
                if (uc != null)
                    uc.Email = e.Email;
                return Registrar(e, "Troca de e-mail", null, $"E-mail {e.EmailAnt} para {e.Email}", "Cadastro atualizado.", "Concluído");
            });
            api.MapPost("Solicitacoes/PostNL", (Envio e) =>
            {
                var previsao = Previsao(new Registro { TipoServico = e.Tipo, DataHora = DateTime.Now });
                return Registrar(e, e.Tipo == 11 ? "Falta de energia" : e.Tipo == 30 ? "Reparo de iluminação pública" : "Solicitação de serviço",
                    e.Requerente, $"{e.Descricao} - {e.Endereco}", $"Previsão de atendimento: {Conta.Data(previsao)} {Conta.Hora(previsao)}", "Recebido", e.Tipo);
            });

            api.MapPost("ConfiguracaoUcPush/RegistrarUc", (Equipamento e) => Guardar(dados.UcsPush, e, x => x.CodigoUc == e.CodigoUc && x.Token == e.Token, true));
            api.MapPost("ConfiguracaoUcPush/CancelarRegistroUc", (Equipamento e) => Guardar(dados.UcsPush, e, x => x.CodigoUc == e.CodigoUc && x.Token == e.Token, false));

            // The push server knows the app by its Basic header: date|Inscricao|Nome of the company.
            push.AddEndpointFilter(async (contexto, proximo) => AutorizadoPush(contexto.HttpContext.Request) ? await proximo(contexto) : Erro("Não autorizado.", 401));
            push.MapPost("Equipamento/Inserir", (Equipamento e) =>
            {
                if (!string.IsNullOrEmpty(e.TokenAntigo))
                    dados.Equipamentos.RemoveAll(x => x.Identificador == e.Identificador && x.Token == e.TokenAntigo);
                e.TokenAntigo = null;
                return Guardar(dados.Equipamentos, e, x => x.Identificador == e.Identificador && x.Token == e.Token, true);
            });
            push.MapPost("Equipamento/Remover", (Equipamento e) => Guardar(dados.Equipamentos, e, x => x.Identificador == e.Identificador && x.Token == e.Token, false));
            push.MapGet("PushNotification/ListarHistorico", (HttpRequest r) =>
            {
                var identificador = Texto(r, "identificador");
                var uc = identificador.StartsWith("AV_UC_") && int.TryParse(identificador.Substring(6), out var codigo) ? codigo : 0;
                return Notificacoes(uc).Skip((Numero(r, "pagina") - 1) * Numero(r, "tamanho")).Take(Numero(r, "tamanho"));
            });
        }

        static string Texto(HttpRequest r, string chave) => r.Query[chave].ToString().Trim();

        static int Numero(HttpRequest r, string chave) => int.TryParse(r.Query[chave], out var numero) ? numero : 0;

        static string Digitos(string texto) => new string((texto ?? "").Where(char.IsDigit).ToArray());

        static bool MesmoEmail(string a, string b) => string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);

        /// <summary>A failure: a non-2xx answer whose body is the message alone.</summary>
        static IResult Erro(string mensagem, int status = 400) => Results.Text(mensagem, "text/plain; charset=utf-8", Encoding.UTF8, status);

        IResult ComUc(HttpRequest r, string chave, Func<Uc, object> resposta)
        {
            var uc = dados.Ucs.FirstOrDefault(u => u.CodigoUc == Numero(r, chave));
            return uc == null ? Erro("UC não encontrada.", 404) : Results.Json(resposta(uc));
        }

        IResult ComFatura(HttpRequest r, string chave, Func<Conta, IResult> resposta)
        {
            var uc = dados.Ucs.FirstOrDefault(u => u.CodigoUc == Numero(r, "iduc"));
            var conta = uc == null ? null : Conta.Calcular(uc, dados.Tarifa).FirstOrDefault(c => c.Fatura.Id == Numero(r, chave));
            return conta == null ? Erro("Fatura não encontrada.", 404) : resposta(conta);
        }

        /// <summary>
        /// The UCs (with their login, if any) that the credentials in the query open under the
        /// current login type; null when they are wrong. E-mail and password open all the login's
        /// UCs (only the one asked, when uc is given); the other types open the one UC.
        /// </summary>
        List<(Uc Uc, Login Login)> Validar(HttpRequest r)
        {
            var tipo = TipoAtual;
            var senha = Texto(r, "senha");
            if (tipo == 7)
            {
                var login = dados.Logins.FirstOrDefault(l => MesmoEmail(l.Email, Texto(r, "email")) && senha != "" && l.Senha == senha);
                var ucs = login?.Ucs.Where(c => Numero(r, "uc") == 0 || c == Numero(r, "uc")).ToList();
                if (login == null || (Numero(r, "uc") != 0 && ucs.Count == 0))
                    return null;
                return dados.Ucs.Where(u => ucs.Contains(u.CodigoUc)).Select(u => (u, login)).ToList();
            }
            var uc = dados.Ucs.FirstOrDefault(u => u.CodigoUc == Numero(r, "uc") && Texto(r, "uc") != "");
            if (uc == null)
                return null;
            var dono = dados.Logins.FirstOrDefault(l => l.Ucs.Contains(uc.CodigoUc));
            var valido = (tipo != 1 && tipo != 2 && tipo != 4 || Texto(r, "digito") == uc.Digito.ToString())
                && (tipo != 1 && tipo != 5 || dono != null && senha != "" && dono.Senha == senha)
                && (tipo != 2 && tipo != 6 || Digitos(Texto(r, "cpfCnpj")) == Digitos(uc.CpfCnpj));
            return valido ? new List<(Uc, Login)> { (uc, dono) } : null;
        }

        /// <summary>
        /// A login and its UC as the app stores them: the credentials as received (so that the
        /// app can ask for protocols with them later), the UC's check digit and its data.
        /// </summary>
        object LoginUc(Uc uc, Login login, string senha, string email, string cpfCnpj) => new
        {
            Login = new
            {
                uc.CodigoUc,
                CodigoLogin = login?.CodigoLogin ?? 0,
                uc.Digito,
                Senha = senha,
                Email = string.IsNullOrEmpty(email) ? login?.Email ?? "" : email,
                Cnpj = string.IsNullOrEmpty(cpfCnpj) ? uc.CpfCnpj : cpfCnpj,
                ReceberPush = 1,
                PushConfigurado = false
            },
            Uc = new
            {
                uc.CodigoUc,
                Endereco = EnderecoUc(uc),
                uc.Nome,
                uc.FoneCelular,
                uc.Fone,
                uc.Email,
                uc.Complemento,
                uc.Cep,
                dados.Ruas.First(x => x.CodigoRua == uc.CodigoRua).CodigoBairro,
                dados.Ruas.First(x => x.CodigoRua == uc.CodigoRua).CodigoRegiao,
                LeituraAtualKwh = LeituraAtual(uc),
                uc.LeituraAtualQh,
                uc.CodigoDiaVencto,
                uc.DebitoConta,
                ProximaLeitura = Conta.DataLeitura(uc, Conta.UltimoMesLido(uc).AddMonths(1)),
                uc.Uf,
                uc.CodigoConsumidor
            }
        };

        Login NovoLogin(string email, string senha, string documento, string nome, List<int> ucs)
        {
            if (string.IsNullOrWhiteSpace(email) || dados.Logins.Any(l => MesmoEmail(l.Email, email)))
                return null;
            var login = new Login { CodigoLogin = dados.Logins.Max(l => l.CodigoLogin) + 1, Email = email.Trim(), Senha = senha, Cnpj = documento, Nome = nome, Ucs = ucs };
            dados.Logins.Add(login);
            Salvar();
            return login;
        }

        string EnderecoUc(Uc uc) => $"{dados.Ruas.First(x => x.CodigoRua == uc.CodigoRua).Nome}, {uc.Numero}";

        decimal LeituraAtual(Uc uc) => uc.LeituraInicial + uc.Faturas.Where(f => f.Tipo != 2).Sum(f => f.Kwh);

        /// <summary>The UC's bills of the last quantAnos years.</summary>
        List<Conta> Periodo(Uc uc, HttpRequest r) =>
            Conta.Calcular(uc, dados.Tarifa).Where(c => c.Competencia > Conta.UltimoMesLido(uc).AddMonths(-12 * Numero(r, "quantAnos"))).ToList();

        static object Consumo(Conta c) => new { c.Competencia, Nome = Conta.MesAno(c.Competencia), KwhReal = c.Fatura.Kwh, c.LeituraLida };

        /// <summary>Planned outages not yet over, of the UC's street only when asked.</summary>
        List<(Desligamento Desligamento, DateTime DataInicio, DateTime DataFinal)> Desligamentos(int codigoUc, bool somenteUc)
        {
            var rua = dados.Ucs.FirstOrDefault(u => u.CodigoUc == codigoUc)?.CodigoRua ?? -1;
            var lista = new List<(Desligamento, DateTime, DateTime)>();
            foreach (var desligamento in dados.Desligamentos.Where(d => !somenteUc || d.Ruas.Contains(rua)))
            {
                var dia = DateTime.Today.AddDays(desligamento.Dia);
                var fim = dia.Add(TimeSpan.Parse(desligamento.Fim, CultureInfo.InvariantCulture));
                if (fim > DateTime.Now)
                    lista.Add((desligamento, dia.Add(TimeSpan.Parse(desligamento.Inicio, CultureInfo.InvariantCulture)), fim));
            }
            return lista.OrderBy(d => d.Item2).ToList();
        }

        /// <summary>When a service request should be done: power back in 4 hours, other services in 3 days.</summary>
        static DateTime Previsao(Registro r) => r.DataHora.AddHours(r.TipoServico == 11 ? 4 : 72);

        static string Situacao(Registro r) => r.TipoServico == null ? r.Status : DateTime.Now < Previsao(r) ? "Em andamento" : "Concluída";

        /// <summary>The UC's outage notice still open, if any: the UC is without power.</summary>
        Registro SemEnergia(int codigoUc) =>
            dados.Registros.LastOrDefault(x => x.CodigoUc == codigoUc && x.TipoServico == 11 && DateTime.Now < Previsao(x));

        /// <summary>The UC's notifications, newest first: the data file's, one per bill and one per
        /// planned outage on its street.</summary>
        List<object> Notificacoes(int codigoUc)
        {
            var uc = dados.Ucs.FirstOrDefault(u => u.CodigoUc == codigoUc);
            if (uc == null)
                return new List<object>();
            return dados.Notificacoes.Where(n => n.CodigoUc == codigoUc)
                .Select(n => (Titulo: n.Titulo, Mensagem: n.Mensagem, Detalhes: (string)null, Origem: 1, Codigo: 0, Data: DateTime.Today.AddDays(n.Dias).AddHours(9)))
                .Concat(Conta.Calcular(uc, dados.Tarifa).Select(c => ("Fatura disponível", $"A fatura {Conta.MesAno(c.Competencia)} da UC {codigoUc} está disponível.",
                    $"Valor {Conta.Reais(c.Valor)}, vencimento em {Conta.Data(c.Vencimento)}.", 2, c.Fatura.Id, c.Apresentacao.AddHours(8))))
                .Concat(Desligamentos(codigoUc, true).Select(d => ("Desligamento programado", $"Desligamento programado na sua rua em {Conta.Data(d.DataInicio)}.",
                    $"Das {Conta.Hora(d.DataInicio)} às {Conta.Hora(d.DataFinal)}.", 3, 0, d.DataInicio.AddDays(-5))))
                .Where(n => n.Item6 <= DateTime.Now).OrderByDescending(n => n.Item6)
                .Select(n => (object)new { Titulo = n.Item1, Mensagem = n.Item2, MaisDetalhes = n.Item3, Origem = n.Item4, CodigoOrigem = n.Item5, DataCriacao = n.Item6 })
                .ToList();
        }

        /// <summary>Stores a posted form as a history entry under the protocol it carries.</summary>
        IResult Registrar(Envio e, string tipo, string requerente, string solicitacao, string resposta, string status, int? servico = null)
        {
            dados.Registros.Add(new Registro
            {
                CodigoAtendWeb = e.CodigoAtendWeb,
                CodigoUc = e.CodigoUc,
                CodigoLogin = e.CodigoLogin,
                NomeTipo = tipo,
                TipoServico = servico,
                Requerente = requerente ?? dados.Ucs.FirstOrDefault(u => u.CodigoUc == e.CodigoUc)?.Nome,
                Solicitacao = solicitacao,
                Observacao = resposta,
                Status = status,
                DataHora = DateTime.Now
            });
            Salvar();
            return Results.Json(new { Success = true });
        }

        IResult Guardar(List<Equipamento> lista, Equipamento equipamento, Predicate<Equipamento> mesmo, bool incluir)
        {
            lista.RemoveAll(mesmo);
            if (incluir)
                lista.Add(equipamento);
            Salvar();
            return Results.Json(incluir ? "Registrado." : "Removido.");
        }

        bool AutorizadoPush(HttpRequest r)
        {
            var cabecalho = r.Headers.Authorization.ToString();
            if (!cabecalho.StartsWith("Basic "))
                return false;
            var partes = Encoding.ASCII.GetString(Convert.FromBase64String(cabecalho.Substring(6))).Split('|');
            var nome = Encoding.ASCII.GetString(Encoding.ASCII.GetBytes(dados.Empresa["Nome"].ToString()));
            return partes.Length == 3 && partes[1] == dados.Empresa["Inscricao"].ToString() && partes[2] == nome;
        }

        void Salvar()
        {
            if (arquivoEstado != null)
                File.WriteAllText(arquivoEstado, JsonSerializer.Serialize(dados, Json));
        }
    }

    /// <summary>The registration bodies (Logins and LoginsEmail PostRegistroConta).</summary>
    public class Cadastro
    {
        public int CodigoUc { get; set; }
        public int Digito { get; set; }
        public string Cnpj { get; set; }
        public string CpfCnpj { get; set; }
        public string Email { get; set; }
        public string Nome { get; set; }
        public string Senha { get; set; }
    }

    /// <summary>The bodies of the forms: contact, service requests, changes and self-reading.</summary>
    public class Envio
    {
        public int CodigoAtendWeb { get; set; }
        public int? CodigoUc { get; set; }
        public int? CodigoLogin { get; set; }
        public int Tipo { get; set; }
        public string Requerente { get; set; }
        public string Email { get; set; }
        public string EmailAnt { get; set; }
        public string Fone { get; set; }
        public string FoneAnt { get; set; }
        public string FoneCelular { get; set; }
        public string FoneCelularAnt { get; set; }
        public string Observacao { get; set; }
        public string Descricao { get; set; }
        public string Endereco { get; set; }
        public int LeituraKwh { get; set; }
        public int LeituraKvarh { get; set; }
    }
}
