/*
 * Sends authenticated requests to the push server API and turns the JSON replies into typed
 * objects. Each call checks the network and builds a new HttpClient. SetPadraoHeader then adds
 * date-based Basic authorization, Accept types and a timeout. The relative url is prefixed with
 * VariaveisAmbiente.ServidorPushApi, and a success body is deserialized with Json.NET. Any failure
 * becomes a plain Exception whose message comes from RequisicaoUtils.TratarErro.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Utils
{
    public class RequisicaoServidorPushUtils
    {
        public static AuthenticationHeaderValue GetAuthorization()
        {
            // The credential changes with the local date. It is the day, month and year as eight
            // digits, a bar, the company inscription, a bar and the company name, Base64 encoded
            // for HTTP Basic.
            string data = DateTime.Now.ToString("ddMMyyyy");
            string inscricao = VariaveisTheme.Empresa.Inscricao;
            string concatenado = data + "|" + inscricao + "|" + VariaveisTheme.Empresa.Nome;
            // ASCII encoding turns any non-ASCII character, such as an accented letter in the
            // name, into '?' before Base64.
            byte[] byteArray = Encoding.ASCII.GetBytes(concatenado);

            return new AuthenticationHeaderValue("Basic", Convert.ToBase64String(byteArray));
        }

        private static void SetPadraoHeader(HttpClient client)
        {
            client.DefaultRequestHeaders.Authorization = GetAuthorization();
            // Clearing first stops repeated setup on one client from piling up duplicate Accept
            // entries.
            client.DefaultRequestHeaders.Accept.Clear();
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/octet-stream"));
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/pdf"));
            // Timeout must be set before the client sends its first request, which is why this
            // setup runs before any call.
            client.Timeout = TimeSpan.FromSeconds(30);
        }

        public static async Task<T> PostAsync<T, Obj>(string url, Obj obj, List<KeyValuePair<string, string>> param = null)
        {
            // The network check sits outside the try, so its message reaches the caller unwrapped,
            // unlike the failures below.
            if (!RequisicaoUtils.IsNetworkAvailable())
            {
                throw new Exception("Verifique sua conexão com a internet.");
            }

            try
            {
                // A new client is made per call. Disposing it also disposes the handler from
                // GetHttpClientHandler, since this constructor takes ownership of it.
                using (HttpClient client = new HttpClient(RequisicaoUtils.GetHttpClientHandler()))
                {
                    SetPadraoHeader(client);

                    url = VariaveisAmbiente.ServidorPushApi + url;

                    HttpResponseMessage response;
                    //Envia via POST
                    if (obj != null) //Se tem objeto, passa o objeto como parâmetro.
                    {
                        string json = JsonConvert.SerializeObject(obj);
                        HttpContent content = new StringContent(json, Encoding.UTF8, "application/json");
                        response = await client.PostAsync(url, content);
                    }
                    else //Se não passa um parametro por chave com valores
                    {
                        // With neither an object nor pairs, an empty form body is still posted, so
                        // the request always carries content.
                        if (param != null)
                        {
                            response = await client.PostAsync(url, new FormUrlEncodedContent(param));
                        }
                        else
                        {
                            param = new List<KeyValuePair<string, string>>();
                            response = await client.PostAsync(url, new FormUrlEncodedContent(param));
                        }
                    }

                    if (response.IsSuccessStatusCode)
                    {
                        try
                        {

                            string retornoJson = await response.Content.ReadAsStringAsync();

                            return JsonConvert.DeserializeObject<T>(retornoJson);
                        }
                        catch (Exception ex)
                        {
                            // A success body that fails to parse as T is reported through the
                            // response, the same way as a failed status.
                            throw new Exception(RequisicaoUtils.TratarErro(response));
                        }
                    }
                    else
                    {
                        throw new Exception(RequisicaoUtils.TratarErro(response));
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions raised above, including those built from the response, are caught
                // here and wrapped again with TratarErro(null, ex), so callers see only this outer
                // message.
                throw new Exception(RequisicaoUtils.TratarErro(null, ex));
            }
        }

        public static async Task<T> GetAsync<T>(string url)
        {
            if (!RequisicaoUtils.IsNetworkAvailable())
            {
                throw new Exception("Verifique sua conexão com a internet.");
            }
            try
            {
                using (HttpClient client = new HttpClient(RequisicaoUtils.GetHttpClientHandler()))
                {
                    SetPadraoHeader(client);

                    url = VariaveisAmbiente.ServidorPushApi + url;

                    // GET sends no body. Header setup, url prefixing and error wrapping match
                    // PostAsync.
                    HttpResponseMessage response = await client.GetAsync(url);

                    if (response.IsSuccessStatusCode)
                    {
                        try
                        {
                            string retornoJson = await response.Content.ReadAsStringAsync();
                            return JsonConvert.DeserializeObject<T>(retornoJson);
                        }
                        catch (Exception ex)
                        {
                            throw new Exception(RequisicaoUtils.TratarErro(response));
                        }
                    }
                    else
                    {
                        throw new Exception(RequisicaoUtils.TratarErro(response));
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(RequisicaoUtils.TratarErro(null, ex));
            }
        }

    }
}
