/*
 * Service contract for Uc that takes Agencia DTOs and returns Mobile DTOs. It maps one
 * FaturaResumidaAgenciaDTO to a FaturaResumidaMobileDTO, and a list of DesligProgramadoAgenciaDTO
 * to a list of DesligProgramadoMobileDTO.
 */
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Dominio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes.DTO;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;
using System.Collections.Generic;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Servico
{
    public interface IServUc : IServBase<Uc>
    {
        FaturaResumidaMobileDTO RecuperarFaturaResumida(DadosAmbiente amb, FaturaResumidaAgenciaDTO faturaAgencia);
        List<DesligProgramadoMobileDTO> ProcessarDesligProgramadoMobile(DadosAmbiente amb, List<DesligProgramadoAgenciaDTO> desligamentosAgencia);
    }
}
