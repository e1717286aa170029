/*
 * Runs RequisicaoUtils.GetAsync against a one-shot HttpListener that answers with a given status
 * and UTF-8 body. It then checks that the thrown exception's message equals that body, and that
 * NaoAutorizado fired only for 401. The global WebApiEndereco and the event subscription are
 * restored in finally, so other tests see the original state.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;

namespace SeldavioE2ComercialAVMobile.Tests
{
    /// <summary>
    /// Rules of the Infra pieces that the jobs rest on.
    /// </summary>
    public class InfraTests
    {
        /// <summary>
        /// The server's error text reaches the caller unchanged (MainPageView logs out on exactly
        /// "Login inválido."), and only a 401 raises NaoAutorizado.
        /// </summary>
        [Theory]
        [InlineData(400, "Login inválido.", false)]
        [InlineData(401, "Acesso negado.", true)]
        public async Task RequisicaoUtils_RepassaOErroDoServidor(int status, string mensagem, bool naoAutorizado)
        {
            // Binding port 0 lets the system choose a free port. The listener is then stopped so
            // that HttpListener can take that port.
            var porta = new TcpListener(IPAddress.Loopback, 0);
            porta.Start();
            string endereco = $"http://127.0.0.1:{((IPEndPoint)porta.LocalEndpoint).Port}/api/";
            porta.Stop();

            using var servidor = new HttpListener();
            servidor.Prefixes.Add(endereco);
            servidor.Start();
            // Answers only the first request; that is enough because a single GET is made.
            var resposta = servidor.GetContextAsync().ContinueWith(t =>
            {
                t.Result.Response.StatusCode = status;
                byte[] corpo = Encoding.UTF8.GetBytes(mensagem);
                t.Result.Response.OutputStream.Write(corpo, 0, corpo.Length);
                t.Result.Response.Close();
            });

            bool evento = false;
            EventHandler<Seldavio.E2.Comercial.AV.Mobile.Infra.CustomEventArgs.NaoAutorizadoEventArgs> handler = (s, e) => evento = true;
            string anterior = VariaveisAmbiente.WebApiEndereco;
            VariaveisAmbiente.WebApiEndereco = endereco;
            RequisicaoUtils.NaoAutorizado += handler;
            try
            {
                var erro = await Assert.ThrowsAsync<Exception>(() => RequisicaoUtils.GetAsync<int>("Logins/GetTipoLogin", false));
                Assert.Equal(mensagem, erro.Message);
                Assert.Equal(naoAutorizado, evento);
                // Awaiting the reply task surfaces any error thrown while the listener was writing
                // the response.
                await resposta;
            }
            finally
            {
                RequisicaoUtils.NaoAutorizado -= handler;
                VariaveisAmbiente.WebApiEndereco = anterior;
            }
        }
    }
}
