// Stand-in for the app's Web API and its push server (see README "Server stand-in"): the data it
// answers from (dados.json) and what it stores of the app's posts.
using System.Text.Json.Nodes;

namespace Stubs
{
    /// <summary>
    /// Everything the stand-in knows: the data file's contents plus what the app posted. The
    /// state file, when given, holds this whole object.
    /// </summary>
    public class Dados
    {
        /// <summary>Login type reported by Logins/GetTipoLogin (0-7, the app's TipoLogin).</summary>
        public int TipoLogin { get; set; }
        /// <summary>The company row, sent as it is; CodigoEmpresa must be 1.</summary>
        public JsonObject Empresa { get; set; }
        public Tarifa Tarifa { get; set; }
        /// <summary>Tariff flag of each month, January first (1 green, 2 yellow, 3 red).</summary>
        public int[] Bandeiras { get; set; }
        public List<Regiao> Regioes { get; set; } = new List<Regiao>();
        public List<Bairro> Bairros { get; set; } = new List<Bairro>();
        public List<Rua> Ruas { get; set; } = new List<Rua>();
        public List<Uc> Ucs { get; set; } = new List<Uc>();
        public List<Login> Logins { get; set; } = new List<Login>();
        public List<Desligamento> Desligamentos { get; set; } = new List<Desligamento>();
        public List<Notificacao> Notificacoes { get; set; } = new List<Notificacao>();
        /// <summary>Attendances and service requests, the file's own and those the app posts.</summary>
        public List<Registro> Registros { get; set; } = new List<Registro>();
        public List<Protocolo> Protocolos { get; set; } = new List<Protocolo>();
        /// <summary>Push server registrations (identifier AV_UC_{uc} and token).</summary>
        public List<Equipamento> Equipamentos { get; set; } = new List<Equipamento>();
        /// <summary>Web API push registrations, per UC and token.</summary>
        public List<Equipamento> UcsPush { get; set; } = new List<Equipamento>();
    }

    /// <summary>Price per kWh, ICMS rate on the energy, public-lighting fee per bill, and the
    /// payment codes that the barcodes carry.</summary>
    public class Tarifa
    {
        public decimal Kwh { get; set; }
        public decimal Icms { get; set; }
        public decimal Cip { get; set; }
        /// <summary>Four-digit company code of the utility-bill barcode.</summary>
        public string Convenio { get; set; }
        /// <summary>Three-digit bank code of the bank-slip barcode.</summary>
        public string Banco { get; set; }
    }

    public class Regiao
    {
        public int CodigoRegiao { get; set; }
        public string Descricao { get; set; }
    }

    public class Bairro
    {
        public int CodigoBairro { get; set; }
        public int CodigoRegiao { get; set; }
        public string Descricao { get; set; }
    }

    public class Rua
    {
        public int CodigoRua { get; set; }
        public int CodigoRegiao { get; set; }
        public int CodigoBairro { get; set; }
        public string Nome { get; set; }
    }

    /// <summary>
    /// A consumer unit. Its address, region and district come from its street; its readings and
    /// bill dates from DiaLeitura and CodigoDiaVencto (days of the month).
    /// </summary>
    public class Uc
    {
        public int CodigoUc { get; set; }
        public int Digito { get; set; }
        public int CodigoConsumidor { get; set; }
        public string Nome { get; set; }
        /// <summary>The holder's CPF or CNPJ, digits only.</summary>
        public string CpfCnpj { get; set; }
        public int CodigoRua { get; set; }
        public string Numero { get; set; }
        public string Complemento { get; set; }
        public string Cep { get; set; }
        public string Uf { get; set; }
        public string Fone { get; set; }
        public string FoneCelular { get; set; }
        public string Email { get; set; }
        public string DebitoConta { get; set; }
        public int DiaLeitura { get; set; }
        public int CodigoDiaVencto { get; set; }
        /// <summary>Meter reading before the oldest bill; each energy bill adds its kWh.</summary>
        public decimal LeituraInicial { get; set; }
        public decimal LeituraAtualQh { get; set; }
        public bool AutoLeitura { get; set; }
        public bool Reativa { get; set; }
        /// <summary>Pays by bank slip (bloqueto) rather than by the utility-bill code.</summary>
        public bool Bloqueto { get; set; }
        public List<Fatura> Faturas { get; set; } = new List<Fatura>();
    }

    /// <summary>
    /// A bill. Mes is the month relative to the UC's last reading (0 the last one, -1 the one
    /// before); energy bills get their consumption, ICMS and lighting items from the tariff,
    /// plus the extra Itens.
    /// </summary>
    public class Fatura
    {
        public int Id { get; set; }
        public int Mes { get; set; }
        /// <summary>1 energy, 2 other charges (the app's DebitosTipoFaturaMobile).</summary>
        public int Tipo { get; set; } = 1;
        public int Kwh { get; set; }
        public bool Aberta { get; set; }
        public List<Item> Itens { get; set; } = new List<Item>();
    }

    public class Item
    {
        public int Classificacao { get; set; }
        public string NomeItem { get; set; }
        public decimal Valor { get; set; }
    }

    public class Login
    {
        public int CodigoLogin { get; set; }
        public string Email { get; set; }
        /// <summary>As the app sends it: SHA-256 of the UTF-8 password in uppercase hex.</summary>
        public string Senha { get; set; }
        public string Cnpj { get; set; }
        public string Nome { get; set; }
        public List<int> Ucs { get; set; } = new List<int>();
    }

    /// <summary>A planned outage Dia days from today, from Inicio to Fim (HH:mm), on the given
    /// streets of one district.</summary>
    public class Desligamento
    {
        public int Dia { get; set; }
        public string Inicio { get; set; }
        public string Fim { get; set; }
        public int CodigoRegiao { get; set; }
        public int CodigoBairro { get; set; }
        public List<int> Ruas { get; set; } = new List<int>();
    }

    /// <summary>A general notification to a UC, Dias days from today (bill and outage
    /// notifications are made from the bills and outages).</summary>
    public class Notificacao
    {
        public int CodigoUc { get; set; }
        public int Dias { get; set; }
        public string Titulo { get; set; }
        public string Mensagem { get; set; }
    }

    /// <summary>
    /// One entry of the attendance history; with TipoServico (the app's TipoSolicitacoes) also of
    /// the service-request history. Entries of the data file give Horas (relative to the start)
    /// instead of DataHora.
    /// </summary>
    public class Registro
    {
        public int CodigoAtendWeb { get; set; }
        public int? CodigoUc { get; set; }
        public int? CodigoLogin { get; set; }
        public string NomeTipo { get; set; }
        public int? TipoServico { get; set; }
        public string Requerente { get; set; }
        public string Solicitacao { get; set; }
        public string Observacao { get; set; }
        public string Status { get; set; }
        public DateTime DataHora { get; set; }
        public double Horas { get; set; }
    }

    public class Protocolo
    {
        public int Id { get; set; }
        public int Ano { get; set; }
        public int CodigoAtendWebAnual { get; set; }
        public int? CodigoUc { get; set; }
        public DateTime DataProtocolo { get; set; }
    }

    /// <summary>A device registration, as the push server (Identificador) or the Web API
    /// (CodigoUc, Dispositivo) receives it.</summary>
    public class Equipamento
    {
        public string Identificador { get; set; }
        public int CodigoUc { get; set; }
        public int SistemaOperacional { get; set; }
        public string Token { get; set; }
        public string TokenAntigo { get; set; }
        public string Dispositivo { get; set; }
    }
}
