/*
 * Plain carrier of a company's code, names, address parts, e-mail, web page, several phone numbers
 * and three social links. It has no base class and no logic, so assignments notify nothing and
 * every string starts as null.
 */
namespace Seldavio.E2.Comercial.AV.Mobile.Model
{
    public class DadosEmpresaModel
    {
        public int CodigoEmpresa { get; set; }
        public string Email { get; set; }
        public string Cidade { get; set; }
        public string Fone { get; set; }
        public string Cep { get; set; }
        public string Bairro { get; set; }
        public string Endereco { get; set; }
        public string Apelido { get; set; }
        public string Nome { get; set; }
        public string PaginaWeb { get; set; }
        public string RazaoSocial { get; set; }
        public string Inscricao { get; set; }
        public string TelEmergencia { get; set; }
        public string TelComercial { get; set; }
        public string TelOuvidoria { get; set; }
        public string TelAneel { get; set; }
        public string LinkFacebook { get; set; }
        public string LinkTwitter { get; set; }
        public string LinkLinkedin { get; set; }
    } 
}
