/*
 * Loads the company record from local storage and publishes it as a new model in the static
 * VariaveisTheme.Empresa.
 */
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Model;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Aplicacao;
using System;
using TinyIoC;

namespace Seldavio.E2.Comercial.AV.Mobile.Controller
{
    public class EmpresaController
    {
        public void CarregaDadosEmpresa()
        {
            try
            {
                var empresaRepo = TinyIoCContainer.Current.Resolve<IAplicEmpresas>().RecuperarDadosEmpresa(VariaveisAmbiente.DadosAmbiente);
                // A missing record throws here and is rewrapped by the catch below. The caller
                // then sees "Erro ao buscar os dados da empresa." followed by a newline and
                // "Nenhuma empresa localizada.".
                if (empresaRepo == null)
                {
                    throw new Exception("Nenhuma empresa localizada.");
                }

                // Each call replaces the model with a new object. The commercial and ombudsman
                // numbers both reuse Fone, and the emergency number comes from Fone0800. The
                // remaining phone number and the social-media links are fixed values, not read
                // from the record.
                VariaveisTheme.Empresa = new DadosEmpresaModel()
                {
                    CodigoEmpresa = empresaRepo.CodigoEmpresa,
                    Email = empresaRepo.Email,
                    Cidade = empresaRepo.Cidade,
                    Fone = empresaRepo.Fone,
                    Cep = empresaRepo.Cep,
                    Bairro = empresaRepo.Bairro,
                    Endereco = empresaRepo.Endereco,
                    Apelido = empresaRepo.Apelido,
                    Nome = empresaRepo.Nome,
                    PaginaWeb = empresaRepo.PaginaWeb,
                    RazaoSocial = empresaRepo.RazaoSocial,
                    Inscricao = empresaRepo.Inscricao,
                    TelEmergencia = empresaRepo.Fone0800,
                    TelComercial = empresaRepo.Fone,
                    TelOuvidoria = empresaRepo.Fone,
                    TelAneel = "167",
                    LinkFacebook = "https://www.facebook.com/ExampleEnergia",
                    LinkTwitter = "https://twitter.com/exampleenergia",
                    LinkLinkedin = "https://br.linkedin.com/company/exampleenergia"
                };
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao buscar os dados da empresa.\n" + ex.Message);
            }
        }
    }
}
