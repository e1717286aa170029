/*
 * Application-level contract for Uc that pairs the reads of IRepUc with the two methods of
 * IServUc. Each of those two methods takes an Agencia DTO type and returns the matching Mobile DTO
 * type.
 */
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Aplicacao;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes.DTO;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;
using System;
using System.Collections.Generic;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Aplicacao
{
    public interface IAplicUc : IAplicBase<Uc>, IDisposable
    {
        Uc RecuperarPorId(DadosAmbiente amb, int codigoUc);
        FaturaResumidaMobileDTO RecuperarFaturaResumida(DadosAmbiente amb, FaturaResumidaAgenciaDTO faturaAgencia);
        DadosCadastraisUcDTO RecuperarDadosCadastraisPorUc(DadosAmbiente amb, int codigoUc);
        /// <summary>
        /// Takes and returns whole lists, so one call handles a batch of DesligProgramadoAgenciaDTO
        /// items rather than one item per call.
        /// </summary>
        List<DesligProgramadoMobileDTO> ProcessarDesligProgramadoMobile(DadosAmbiente amb, List<DesligProgramadoAgenciaDTO> desligamentosAgencia);
    }
}
