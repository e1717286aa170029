/*
 * Shows a page with a column chart that compares monthly kWh consumption across years, and a
 * notice in place of the chart when there is no data. The constructor builds the chart once: a
 * category X axis, a numeric Y axis with whole-number labels, a bottom legend and a trackball.
 * Each call to AtualizaDadosHistorico removes all series and adds one per year DTO. Before
 * binding, it writes a month name into each month item and turns missing kWh values into zero.
 * Each series gets its colour from its position in the list.
 */
using System;
using System.Collections.Generic;
using Seldavio.E2.Comercial.AV.Mobile.Controller;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseChart;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseContentPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseImage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTitle;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Converter;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Model.DTO;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.View.HistoricoConsumo
{
    public class HistoricoConsumoGraficoConsView : UseContentPage
    {
        StackLayout stackContent;
        UseLabel lbSemDados;
        HistoricoConsumoView historicoConsumoView;
        UseChart chartConsumo;

        public HistoricoConsumoGraficoConsView(HistoricoConsumoView _historicoConsumoView) : base(TipoTitulo.ApelidoUC)
        {
            historicoConsumoView = _historicoConsumoView;
            this.Padding = 0;
            // InitComponent has to run before Content is assigned, because it is what creates
            // stackContent; otherwise the page would get a null content.
            InitComponent();
            this.Content = stackContent;
        }

        private void InitComponent()
        {            
            // The chart is built first so that chartConsumo is already set when it is placed in
            // the Children of the inner stack below.
            createChartConsumo();          

            // Starts hidden; AtualizaDadosHistorico always sets this label's visibility to the
            // opposite of the chart's.
            lbSemDados = new UseLabel
            {
                Text = "Não há informações para gerar o gráfico.",
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false
            };

            stackContent = new StackLayout
            {
                Style = ThemeStyle.StackContent,
                Padding = 0,
                Children = {                  
                    new UseTitle("Comparação de consumo", false),
                    new StackLayout {
                        Style = ThemeStyle.StackContent,
                        Padding  = new Thickness(10, 0, 10, 25),
                        Children = {
                            chartConsumo,
                            lbSemDados
                        }
                    }
                }
            };
        }

        private void createChartConsumo()
        {
            chartConsumo = new UseChart
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,                       
            };
                        
            // Each distinct month name becomes one category, so series that share the same names
            // draw their columns side by side under each month.
            var eixoX = new CategoryAxis
            {
                ShowMajorGridLines = false
            };

            chartConsumo.PrimaryAxis = eixoX;

            NumericalAxis eixoY = new NumericalAxis()
                                      {
                                          Title = new ChartAxisTitle()
                                              {
                                                  Text = "Consumo kWh"
                                              }
                                      };

            // Every Y label is rewritten by eixoY_LabelCreated before it is drawn.
            eixoY.LabelCreated += eixoY_LabelCreated;
            chartConsumo.SecondaryAxis = eixoY;
            
            var legend = new ChartLegend();
            legend.DockPosition = LegendPlacement.Bottom;
            chartConsumo.Legend = legend;
            

            // NearestPoint shows the value of the column closest to the touch, without the
            // vertical line.
            var behavior = new ChartTrackballBehaviorExt
            {               
                LabelStyle = new ChartTrackballLabelStyle
                              {
                                  BackgroundColor = VariaveisTheme.CorTheme
                              },

                  LabelDisplayMode = TrackballLabelDisplayMode.NearestPoint,
                  ShowLine = false,          
            };

            chartConsumo.ChartBehaviors.Add(behavior);
        }

        void eixoY_LabelCreated(object sender, ChartAxisLabelEventArgs e)
        {
            // The label text is parsed as a double and redrawn with group separators and no
            // decimals, in the current culture; e.g. 12345.6 becomes "12,346" or "12.346",
            // depending on the culture's separators.
            double number = Convert.ToDouble(e.LabelContent);
            e.LabelContent = number.ToString("N0");
        }

        public void AtualizaDadosHistorico(List<HistoricoConsumoAnoDTO> listaDto)
        {
            try
            {                
                // Clearing first makes repeated calls replace the chart instead of stacking new
                // series on the old ones.
                chartConsumo.Series.Clear();                
                // An empty list hides the chart and shows lbSemDados. Any exception in this
                // method, including one from a null list, goes back to the caller.
                chartConsumo.IsVisible = listaDto.Count > 0;
                lbSemDados.IsVisible = listaDto.Count == 0;

                // The pt-BR culture makes the "MMM" format below give Portuguese month
                // abbreviations whatever the device language is.
                var culture = new ApplicationController().GetPtBrCultureInfo();

                foreach (var dto in listaDto)
                {
                    foreach (var mesHistorico in dto.HistoricoConsumoMes)
                    {
                        // This writes into the caller's DTOs; Nome is the property the series
                        // binds as its X value.
                        mesHistorico.Nome = mesHistorico.Competencia.ToString("MMM", culture);

                        // A missing reading is stored as 0, so that month shows a column of zero
                        // height instead of having no value to bind.
                        if (!mesHistorico.KwhReal.HasValue)
                        {
                            mesHistorico.KwhReal = 0;
                        }
                    }

                    // Each year becomes one series, and the year text is its legend entry.
                    ColumnSeries series = new ColumnSeries
                    {
                        Label = dto.Ano.ToString(),
                        XBindingPath = "Nome",
                        YBindingPath = "KwhReal",
                        ItemsSource = dto.HistoricoConsumoMes,
                        LegendIcon = ChartLegendIcon.SeriesType,
                        Color = TrazCorHistorico(listaDto.IndexOf(dto))
                    };

                    chartConsumo.Series.Add(series);
                }
            }            
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Index 0 and index 1 get their own colours, and any other index keeps the starting value.
        /// A third year or any later one therefore shares that colour.
        /// </summary>
        private Color TrazCorHistorico(int iteracao)
        {
            Color color = Color.FromHex("#ff1e27");

            switch (iteracao)
            {
                case 0:
                    color = Color.FromHex("#831520");
                    break;
                case 1:
                    color = Color.FromHex("#ff6b70");
                    break;
            }

            return color;
        }
    }
}
