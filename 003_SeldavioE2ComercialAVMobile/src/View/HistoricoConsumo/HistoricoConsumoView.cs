/*
 * Shows consumption history as three swipeable pages: summary, consumption chart and evolution
 * chart, each built with a reference to this parent. The constructor loads period 1.
 * AtualizaFiltro fetches three datasets one after another through new FinanceiroController
 * instances and pushes each into its page under one loading indicator. An exception at any step
 * skips the remaining updates and shows the error.
 */
using System;
using System.Collections.Generic;
using Seldavio.E2.Comercial.AV.Mobile.Controller;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseCarouselPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseContentPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Model.DTO;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.View.HistoricoConsumo
{
    public class HistoricoConsumoView : UseCarouselPage
    {
        private HistoricoConsumoResumoView historicoConsumoResumoView;
        private HistoricoConsumoGraficoConsView historicoConsumoGraficoConsView;
        private HistoricoConsumoGraficoEvolucaoView historicoConsumoGraficoEvolucaoView;

        /// <summary>
        /// Expression-bodied, so every read builds a new list with two entries, ids "1" and "2".
        /// </summary>
        public List<EnumDado> ListaPeriodos => new List<EnumDado>() {
            new EnumDado() { Id = "1", Descricao = "Período de 12 meses" },
            new EnumDado() { Id = "2", Descricao = "Período de 24 meses" },
        };

        /// <summary>
        /// The order of Children.Add sets the swipe order, with the summary first. AtualizaFiltro
        /// is async void and not awaited, so the constructor returns before any data arrives.
        /// </summary>
        public HistoricoConsumoView() : base(TipoTitulo.ApelidoUC)
        {
            #region INIT

            historicoConsumoGraficoConsView = new HistoricoConsumoGraficoConsView(this);
            historicoConsumoGraficoEvolucaoView = new HistoricoConsumoGraficoEvolucaoView(this);
            historicoConsumoResumoView = new HistoricoConsumoResumoView(this);
            Children.Add(historicoConsumoResumoView);
            Children.Add(historicoConsumoGraficoConsView);
            Children.Add(historicoConsumoGraficoEvolucaoView);

            #endregion INIT

            AtualizaFiltro(1);
        }

        /// <summary>
        /// Returns before showing the loading indicator when no UC is logged in, leaving the pages
        /// without data.
        /// </summary>
        public async void AtualizaFiltro(int _idPeriodo)
        {
            if (VariaveisAmbiente.UCLogada == null)
                return;
            try
            {
                AlertUtils.ShowLoading("Buscando informações");

                // RESUMO
                HistoricoFaturasMobileDTO dto = await new FinanceiroController().GetHistoricoFatura(_idPeriodo);
                // Each fetch is awaited before the next, so if the summary call throws, neither
                // chart is updated.
                historicoConsumoResumoView.AtualizaDadosHistorico(dto,_idPeriodo);

                // GRAFICO CONSUMO
                List<HistoricoConsumoAnoDTO> listaHistoricoPorAnos = await new FinanceiroController().GetGraficoTodosPorAnos(1);
                // The chart data above is requested with a fixed 1, not _idPeriodo, so changing
                // the period does not change this chart's query.
                historicoConsumoGraficoConsView.AtualizaDadosHistorico(listaHistoricoPorAnos);

                // GRAFICO EVOLUCAO
                List<HistoricoConsumoEvolucaoDTO> valores = await new FinanceiroController().GetGraficoEvolucaoConsumo(_idPeriodo);
                historicoConsumoGraficoEvolucaoView.AtualizaDadosHistorico(valores, _idPeriodo);
            }
            catch (Exception e)
            {
                UseMsgError(e);
            }
            finally
            {
                // Runs after success or any caught error. The early return for a missing UC
                // happens before ShowLoading, so it never reaches this line.
                AlertUtils.HideLoading();
            }
        }
    }
}
