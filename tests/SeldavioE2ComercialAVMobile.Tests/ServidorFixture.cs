using System;
using System.IO;
using System.Text.Json.Nodes;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Stubs;

namespace SeldavioE2ComercialAVMobile.Tests
{
    /// <summary>
    /// Starts the server stand-in in-process on a free loopback port, with its own data file, and
    /// points the app's two server addresses at it. Use it as a class or collection fixture;
    /// <see cref="Servidor"/> gives the addresses and the login type to report (TipoLogin).
    /// </summary>
    public sealed class ServidorFixture : IDisposable
    {
        public Servidor Servidor { get; } = Servidor.Iniciar("http://127.0.0.1:0");

        public ServidorFixture()
        {
            VariaveisAmbiente.WebApiEndereco = Servidor.WebApiEndereco;
            VariaveisAmbiente.ServidorPushApi = Servidor.ServidorPushApi;
        }

        /// <summary>A server of its own, on a copy of the data file changed by mudar.</summary>
        public static Servidor ComDados(Action<JsonNode> mudar)
        {
            var dados = JsonNode.Parse(File.ReadAllText(Servidor.ArquivoDadosPadrao));
            mudar(dados);
            var arquivo = Path.Combine(Directory.CreateTempSubdirectory("seldavio-").FullName, "dados.json");
            File.WriteAllText(arquivo, dados.ToJsonString());
            return Servidor.Iniciar("http://127.0.0.1:0", arquivo);
        }

        public void Dispose() => Servidor.Dispose();
    }
}
