namespace Seldavio.E2.Comercial.AV.Mobile.Controller
{
    /// <summary>
    /// Classe que cuida da dúvida do cliente
    /// </summary>
    public class Duvidas
    {
        /// <summary>
        /// Id no sqlite
        /// </summary>
        public int Id { get; set; } 

        /// <summary>
        /// E-mail do cliente
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Nome do cliente
        /// </summary>
        public string Requerente { get; set; }

        /// <summary>
        /// Telefone do cliente
        /// </summary>
        public string Fone { get; set; }

        /// <summary>
        /// Data hora que faz o atendimento web via requisição
        /// </summary>
        public System.DateTime DataHora { get; set; }

        /// <summary>
        /// Dúvida do cliente
        /// </summary>
        public string Observacao { get; set; }

        /// <summary>
        /// Codigo da uc do cliente
        /// </summary>
        public int? CodigoUc { get; set; }

        /// <summary>
        /// Código de abertura do atendimento web
        /// </summary>
        public int CodigoAtendWeb { get; set; }

        /// <summary>
        /// Código do login que faz a requisição
        /// </summary>
        public int? CodigoLogin { get; set; }
    }
}
