/*
 * Holds process-wide mutable static settings: date format strings, the web API and push server
 * base addresses, app directory paths, and the logged-in session's authorization, UC and dashboard
 * data, which other code assigns and reads.
 */
using System.Net.Http;
using Seldavio.E2.Comercial.AV.Mobile.IoC;
using Seldavio.E2.Comercial.AV.Mobile.Model;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Utils
{
    public class VariaveisAmbiente
    {
        public static string SIMPLE_DATE_FORMAT = "dd/MM/yyyy";

        public static string DATETIME_FORMAT = "dd/MM/yyyy HH:mm:ss";

        public static string WebApiEndereco = "http://203.0.113.10:8400/agenciavirtual/api/";

        public static string ServidorPushApi = "https://pushserver.example/api/";

        /// <summary>
        /// AppPersonalDir and AppDocumentsDir start as null, and nothing in this class assigns
        /// them.
        /// </summary>
        public static string AppPersonalDir;

        public static string AppDocumentsDir;

        public static Repositorio.Utils.DadosAmbiente DadosAmbiente = new Repositorio.Utils.DadosAmbiente(0, 0);

        public static Authorization Authorization = new Authorization();

        public static InserirLoginUcDtoModel UCLogada;

        public static DashBoardUcLogadaMobileDTO DashboardInfo;
    }
}
