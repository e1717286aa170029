/*
 * Sends the app's requests to its Web API and turns every failure into an exception whose message
 * can be shown to the user. GetAsync, PostAsync and GetByteArrayAsync each pass their request to
 * EnviarAsync. EnviarAsync checks the network, builds a fresh HttpClient with SetPadraoHeader's
 * headers, runs the request and, on a non-success status, asks TratarErro for the message.
 * TratarErro also raises the static NaoAutorizado event on an HTTP 401, whichever call failed. On
 * success the response goes back to the caller, which reads or deserialises its body.
 */
using Newtonsoft.Json;
using Seldavio.E2.Comercial.AV.Mobile.Infra.CustomEventArgs;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading.Tasks;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Utils
{
    /// <summary>
    /// Calls the app's Web API (VariaveisAmbiente.WebApiEndereco). A failure becomes an exception
    /// whose message is the server's error text; an HTTP 401 also raises NaoAutorizado.
    /// </summary>
    public class RequisicaoUtils
    {
        /// <summary>
        /// Static, so it is raised with a null sender: no instance of this class exists to pass.
        /// </summary>
        public static event EventHandler<NaoAutorizadoEventArgs> NaoAutorizado;

        public static bool IsNetworkAvailable()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }

        /// <summary>
        /// A new handler on each call, because the HttpClient that receives it disposes it.
        /// </summary>
        public static HttpMessageHandler GetHttpClientHandler()
        {
            return new HttpClientHandler();
        }

        /// <summary>
        /// The login state (VariaveisAmbiente.Authorization), sent with the calls that ask for it.
        /// </summary>
        public static AuthenticationHeaderValue GetAuthorization()
        {
            string json = JsonConvert.SerializeObject(VariaveisAmbiente.Authorization);
            // The header value is the Base64 of the login state serialised as JSON, not a
            // user:password pair.
            return new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(json)));
        }

        private static void SetPadraoHeader(HttpClient client, bool enviaAutorizacao)
        {
            if (enviaAutorizacao)
                client.DefaultRequestHeaders.Authorization = GetAuthorization();
            client.DefaultRequestHeaders.Accept.Clear();
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/octet-stream"));
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/pdf"));
            // A call that runs past 30 seconds is cancelled, and EnviarAsync's catch turns that
            // exception into its message.
            client.Timeout = TimeSpan.FromSeconds(30);
        }

        /// <summary>
        /// The message for a failed call: the text of the error answer (an HTTP 401 also raises
        /// NaoAutorizado), or else the exception's message.
        /// </summary>
        public static string TratarErro(HttpResponseMessage response, Exception ex = null)
        {
            // With no response only the exception can give the message, as after a timeout or a
            // failed connection.
            if (response == null)
                return ex.Message;

            if (response.StatusCode == HttpStatusCode.Unauthorized)
                NaoAutorizado?.Invoke(null, new NaoAutorizadoEventArgs());

            // Reads the body synchronously. A 404 with an empty body, for example, yields its
            // reason phrase, such as "Not Found".
            string texto = response.Content.ReadAsStringAsync().Result;
            return string.IsNullOrWhiteSpace(texto) ? response.ReasonPhrase : texto;
        }

        private static async Task<HttpResponseMessage> EnviarAsync(Func<HttpClient, Task<HttpResponseMessage>> requisicao, bool enviaAutorizacao)
        {
            if (!IsNetworkAvailable())
            {
                // Thrown before the try, so this message reaches the caller without being wrapped
                // again.
                throw new Exception("Verifique sua conexão com a internet.");
            }

            try
            {
                using (HttpClient client = new HttpClient(GetHttpClientHandler()))
                {
                    SetPadraoHeader(client, enviaAutorizacao);

                    HttpResponseMessage response = await requisicao(client);
                    if (!response.IsSuccessStatusCode)
                    {
                        // The catch below also catches this exception and wraps it again with the
                        // same message, so the caller sees the server's text either way.
                        throw new Exception(TratarErro(response));
                    }
                    // Leaving the using disposes the client and its handler. The body can still be
                    // read because GetAsync and PostAsync buffer it by default.
                    return response;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(TratarErro(null, ex));
            }
        }

        public static async Task<T> GetAsync<T>(string url, bool enviaAutorizacao)
        {
            HttpResponseMessage response = await EnviarAsync(client => client.GetAsync(VariaveisAmbiente.WebApiEndereco + url), enviaAutorizacao);
            return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
        }

        public static async Task<T> PostAsync<T, Obj>(string url, Obj obj, bool enviaAutorizacao)
        {
            // The JSON body is built once, outside the lambda that EnviarAsync runs.
            HttpContent content = new StringContent(JsonConvert.SerializeObject(obj), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await EnviarAsync(client => client.PostAsync(VariaveisAmbiente.WebApiEndereco + url, content), enviaAutorizacao);
            return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
        }

        public static async Task<byte[]> GetByteArrayAsync(string url, bool enviaAutorizacao)
        {
            HttpResponseMessage response = await EnviarAsync(client => client.GetAsync(VariaveisAmbiente.WebApiEndereco + url), enviaAutorizacao);
            return await response.Content.ReadAsByteArrayAsync();
        }
    }
}
