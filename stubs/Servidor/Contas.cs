// Stand-in for the app's Web API and its push server (see README "Server stand-in"): bills worked
// out from the data file, their barcodes and their PDFs.
using System.Globalization;
using System.Text;

namespace Stubs
{
    /// <summary>
    /// A bill of a UC with its dates, items and values worked out from the data file and today's
    /// date, its barcode and digitable line, and its PDFs.
    /// </summary>
    public class Conta
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public Uc Uc { get; private set; }
        public Fatura Fatura { get; private set; }
        public DateTime Competencia { get; private set; }
        public DateTime Leitura { get; private set; }
        public DateTime LeituraAnterior { get; private set; }
        public DateTime Apresentacao => Leitura.AddDays(2);
        public DateTime ProximaLeitura => DataLeitura(Uc, Competencia.AddMonths(1));
        public DateTime Vencimento { get; private set; }
        /// <summary>The payment date, or 1900-01-01 while the bill is unpaid.</summary>
        public DateTime Pagto { get; private set; }
        public List<Item> Itens { get; private set; }
        public decimal Valor => Itens.Sum(i => i.Valor);
        /// <summary>The meter reading at this bill's reading date.</summary>
        public decimal LeituraLida { get; private set; }
        public bool Energia => Fatura.Tipo != 2;

        /// <summary>The UC's bills, oldest first.</summary>
        public static List<Conta> Calcular(Uc uc, Tarifa tarifa)
        {
            var ultimoMes = UltimoMesLido(uc);
            var leitura = uc.LeituraInicial;
            var contas = new List<Conta>();
            foreach (var fatura in uc.Faturas.OrderBy(f => f.Mes))
            {
                var competencia = ultimoMes.AddMonths(fatura.Mes);
                var itens = new List<Item>();
                if (fatura.Tipo != 2)
                {
                    var energia = Math.Round(fatura.Kwh * tarifa.Kwh, 2);
                    itens.Add(new Item { Classificacao = 1, NomeItem = $"Consumo de energia ({fatura.Kwh} kWh)", Valor = energia });
                    itens.Add(new Item { Classificacao = 4, NomeItem = "ICMS", Valor = Math.Round(energia * tarifa.Icms, 2) });
                    itens.Add(new Item { Classificacao = 3, NomeItem = "Contribuição de iluminação pública", Valor = tarifa.Cip });
                    leitura += fatura.Kwh;
                }
                itens.AddRange(fatura.Itens);
                var conta = new Conta
                {
                    Uc = uc,
                    Fatura = fatura,
                    Competencia = competencia,
                    Leitura = DataLeitura(uc, competencia),
                    LeituraAnterior = DataLeitura(uc, competencia.AddMonths(-1)),
                    Itens = itens,
                    LeituraLida = leitura
                };
                conta.Vencimento = DiaDoMes(conta.Leitura, uc.CodigoDiaVencto);
                if (conta.Vencimento < conta.Leitura.AddDays(10))
                    conta.Vencimento = DiaDoMes(conta.Leitura.AddMonths(1), uc.CodigoDiaVencto);
                var pago = conta.Vencimento.AddDays(-2) < DateTime.Today ? conta.Vencimento.AddDays(-2) : DateTime.Today;
                conta.Pagto = fatura.Aberta ? new DateTime(1900, 1, 1) : pago;
                contas.Add(conta);
            }
            return contas;
        }

        /// <summary>First day of the month of the UC's last reading up to today.</summary>
        public static DateTime UltimoMesLido(Uc uc)
        {
            var mes = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            return DataLeitura(uc, mes) <= DateTime.Today ? mes : mes.AddMonths(-1);
        }

        /// <summary>The UC's reading day in the given month; no readings on Sundays.</summary>
        public static DateTime DataLeitura(Uc uc, DateTime mes)
        {
            var data = DiaDoMes(mes, uc.DiaLeitura);
            return data.DayOfWeek == DayOfWeek.Sunday ? data.AddDays(1) : data;
        }

        static DateTime DiaDoMes(DateTime mes, int dia)
        {
            return new DateTime(mes.Year, mes.Month, Math.Min(dia, DateTime.DaysInMonth(mes.Year, mes.Month)));
        }

        /// <summary>
        /// The 44-digit barcode and its digitable line in parts: the bank-slip layout (five
        /// fields) when the UC pays by slip, else the utility-bill layout (four blocks, segment 3
        /// energy).
        /// </summary>
        public (string Barra, string[] Linha) CodigoBarras(Tarifa tarifa)
        {
            if (Uc.Bloqueto)
            {
                var livre = $"{Fatura.Id:D9}{Uc.CodigoUc:D8}{Vencimento:yyyyMMdd}";
                var fator = (Vencimento - new DateTime(1997, 10, 7)).Days;
                if (fator > 9999)
                    fator = (fator - 10000) % 9000 + 1000;
                var campos = $"{tarifa.Banco}9{fator:D4}{Valor * 100:0000000000}{livre}";
                var barra = campos.Insert(4, Modulo11(campos).ToString());
                string Campo(string s) => s + Modulo10(s);
                var c1 = Campo(barra.Substring(0, 4) + livre.Substring(0, 5));
                var c2 = Campo(livre.Substring(5, 10));
                var c3 = Campo(livre.Substring(15, 10));
                return (barra, new[] { c1.Insert(5, "."), c2.Insert(5, "."), c3.Insert(5, "."), barra.Substring(4, 1), barra.Substring(5, 14) });
            }
            var dados = $"836{Valor * 100:00000000000}{tarifa.Convenio}{Vencimento:yyyyMMdd}{Uc.CodigoUc:D8}{Fatura.Id:D9}";
            var codigo = dados.Insert(3, Modulo10(dados).ToString());
            return (codigo, Enumerable.Range(0, 4).Select(i => codigo.Substring(i * 11, 11)).Select(b => $"{b}-{Modulo10(b)}").ToArray());
        }

        static int Modulo10(string numero)
        {
            int soma = 0, peso = 2;
            for (int i = numero.Length - 1; i >= 0; i--, peso = 3 - peso)
            {
                var produto = (numero[i] - '0') * peso;
                soma += produto / 10 + produto % 10;
            }
            return (10 - soma % 10) % 10;
        }

        static int Modulo11(string numero)
        {
            int soma = 0, peso = 2;
            for (int i = numero.Length - 1; i >= 0; i--, peso = peso == 9 ? 2 : peso + 1)
                soma += (numero[i] - '0') * peso;
            var digito = 11 - soma % 11;
            return digito == 0 || digito > 9 ? 1 : digito;
        }

        public static string Data(DateTime data) => data.ToString("dd/MM/yyyy", Inv);

        public static string Hora(DateTime data) => data.ToString("HH:mm", Inv);

        public static string MesAno(DateTime data) => data.ToString("MM/yyyy", Inv);

        public static string Reais(decimal valor) =>
            "R$ " + valor.ToString("#,0.00", Inv).Replace(',', ' ').Replace('.', ',').Replace(' ', '.');

        /// <summary>The bill as a one-page PDF.</summary>
        public byte[] PdfFatura(Dados dados, string endereco)
        {
            var linhas = new List<string>
            {
                $"{dados.Empresa["Nome"]} - CNPJ {dados.Empresa["Inscricao"]}",
                Energia ? "FATURA DE ENERGIA ELÉTRICA" : "FATURA DE OUTRAS COBRANÇAS",
                $"UC {Uc.CodigoUc} - {Uc.Nome}",
                endereco,
                $"Referência {MesAno(Competencia)}   Nota fiscal {Fatura.Id:D9}",
            };
            if (Energia)
                linhas.Add($"Leituras {Data(LeituraAnterior)} a {Data(Leitura)} ({(Leitura - LeituraAnterior).Days} dias), leitura atual {LeituraLida} kWh, consumo {Fatura.Kwh} kWh");
            linhas.AddRange(Itens.Select(i => $"    {i.NomeItem}: {Reais(i.Valor)}"));
            linhas.Add($"Total {Reais(Valor)}   Vencimento {Data(Vencimento)}   {(Fatura.Aberta ? "Em aberto" : "Paga em " + Data(Pagto))}");
            return Pdf(linhas);
        }

        /// <summary>The payment slip as a one-page PDF.</summary>
        public byte[] PdfBloqueto(Dados dados)
        {
            var codigo = CodigoBarras(dados.Tarifa);
            return Pdf(new[]
            {
                $"{dados.Empresa["Nome"]} - CNPJ {dados.Empresa["Inscricao"]}",
                Uc.Bloqueto ? "BLOQUETO DE PAGAMENTO" : "DOCUMENTO DE ARRECADAÇÃO",
                $"UC {Uc.CodigoUc} - {Uc.Nome}   Referência {MesAno(Competencia)}",
                $"Vencimento {Data(Vencimento)}   Valor {Reais(Valor)}",
                "Linha digitável: " + string.Join(" ", codigo.Linha),
                "Código de barras: " + codigo.Barra
            });
        }

        /// <summary>A minimal valid PDF: one A4 page of Helvetica text lines (Latin-1).</summary>
        static byte[] Pdf(IEnumerable<string> linhas)
        {
            var texto = new StringBuilder("BT /F1 10 Tf 40 810 Td 16 TL\n");
            foreach (var linha in linhas)
                texto.Append('(').Append(linha.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") '\n");
            texto.Append("ET");
            var objetos = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
                $"<< /Length {texto.Length} >>\nstream\n{texto}\nendstream"
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var posicoes = new List<int>();
            for (int i = 0; i < objetos.Length; i++)
            {
                posicoes.Add(pdf.Length);
                pdf.Append($"{i + 1} 0 obj\n{objetos[i]}\nendobj\n");
            }
            var xref = pdf.Length;
            pdf.Append($"xref\n0 {objetos.Length + 1}\n0000000000 65535 f \n");
            posicoes.ForEach(p => pdf.Append($"{p:D10} 00000 n \n"));
            pdf.Append($"trailer\n<< /Size {objetos.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            return Encoding.Latin1.GetBytes(pdf.ToString());
        }
    }
}
