/*
 * Builds mobile DTOs from agency DTOs, filling in descriptive text from local repositories.
 * RecuperarFaturaResumida copies the invoice fields and adds the name and address read for the Uc
 * code, and it fails if no record is found. ProcessarDesligProgramadoMobile maps each
 * DesligProgramado entry, replacing its Regiao and Bairro codes with their descriptions or with a
 * fixed fallback text.
 */
using System;
using System.Collections.Generic;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Base.Dominio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes.DTO;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Repositorio;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Servico;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils;

namespace Seldavio.E2.Comercial.AV.Mobile.Dominio
{
    public class ServUc: ServicoBase<Uc>, IServUc
    {
        private IRepLogins _repLogins;
        private IRepRegiao _repRegiao;
        private IRepBairros _repBairros;

        public ServUc(IRepUc repUc, IRepLogins repLogins, IRepRegiao repRegiao, IRepBairros repBairros) : base(repUc)
        {
            _repLogins = repLogins;
            _repRegiao = repRegiao;
            _repBairros = repBairros;
        }

        public FaturaResumidaMobileDTO RecuperarFaturaResumida(DadosAmbiente amb, FaturaResumidaAgenciaDTO faturaAgencia)
        {
            // The lookup uses only the Uc code; it does not receive amb.
            var uc = _repLogins.RecuperarDadosUcLogadaPorUc(faturaAgencia.CodigoUc);

            if (uc == null)
            {
                throw new Exception("Não foi possível ler os dados da UC através do código " + faturaAgencia.CodigoUc);
            }   

            // Fields from Id through Itens are taken unchanged from the agency DTO. Only Nome and
            // the address parts come from the looked-up record, and its Cidade is placed in
            // Municipio.
            return new FaturaResumidaMobileDTO()
                {
                    Id = faturaAgencia.Id,
                    ProximaLeitura = faturaAgencia.ProximaLeitura,
                    Apresentacao = faturaAgencia.Apresentacao,
                    DiasConsumo = faturaAgencia.DiasConsumo,
                    DataLeituraAtual = faturaAgencia.DataLeituraAtual,
                    DataLeituraAnterior = faturaAgencia.DataLeituraAnterior,
                    ValorFatura = faturaAgencia.ValorFatura,
                    Vencimento = faturaAgencia.Vencimento,
                    NumeroFiscalStr = faturaAgencia.NumeroFiscalStr,
                    CodigoUc = faturaAgencia.CodigoUc,
                    AnoMesOriginal = faturaAgencia.AnoMesOriginal,
                    Pagto = faturaAgencia.Pagto,
                    Itens = faturaAgencia.Itens,
                    Nome = uc.Nome,
                    Endereco = uc.Endereco,
                    Bairro = uc.Bairro,
                    Municipio = uc.Cidade,
                    Complemento = uc.Complemento
                };
        }

        public List<DesligProgramadoMobileDTO> ProcessarDesligProgramadoMobile(DadosAmbiente amb, List<DesligProgramadoAgenciaDTO> desligamentosAgencia)
        {
            // The result has one output item per input entry, in the same order, so an empty input
            // yields an empty list.
            var listaRetorno = new List<DesligProgramadoMobileDTO>();

            // A null list throws at the foreach.
            foreach (var desligamentoAgencia in desligamentosAgencia)
            {
                var dto = new DesligProgramadoMobileDTO();
                dto.DataInicio = desligamentoAgencia.DataInicio;
                dto.DataFinal = desligamentoAgencia.DataFinal;
                dto.CodigoRegiao = desligamentoAgencia.CodigoRegiao;

                // A region code with no stored Regiao does not fail; the fallback text is used
                // instead.
                var regiao = _repRegiao.RecuperarPorId(amb, desligamentoAgencia.CodigoRegiao);
                if (regiao != null)
                {
                    dto.Regiao = regiao.Descricao;
                }
                else
                {
                    dto.Regiao = "Informação não disponível";
                }

                dto.CodigoBairro = desligamentoAgencia.CodigoBairro;

                // The Bairro is looked up by the pair of region code and Bairro code, so the
                // Bairro code alone does not identify it here.
                var bairro = _repBairros.RecuperarPorId(amb, desligamentoAgencia.CodigoRegiao, desligamentoAgencia.CodigoBairro);
                if (bairro != null)
                {
                    dto.Bairro = bairro.Descricao;
                }
                else
                {
                    dto.Bairro = "Informação não disponível";
                }
                // Ruas is passed through without any lookup.
                dto.Ruas = desligamentoAgencia.Ruas;

                listaRetorno.Add(dto);
            }

            return listaRetorno;
        }
    }
}
