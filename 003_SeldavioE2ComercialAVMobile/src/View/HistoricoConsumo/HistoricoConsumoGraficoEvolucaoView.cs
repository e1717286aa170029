/*
 * Shows consumption evolution as a line chart under a period picker, with a label in its place
 * when there is no data. The constructor builds everything from the parent HistoricoConsumoView,
 * whose ListaPeriodos fills the picker. Picking a period passes its id to the parent's
 * AtualizaFiltro. AtualizaDadosHistorico takes a list and a period id, reselects that period
 * without re-raising the picker event, drops entries without KwhReal and replaces the chart
 * series.
 */
using Syncfusion.SfChart.XForms;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseChart;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseContentPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UsePicker;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTitle;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Model.DTO;
using Xamarin.Forms;
using Seldavio.E2.Comercial.AV.Mobile.Controller;

namespace Seldavio.E2.Comercial.AV.Mobile.View.HistoricoConsumo
{
    public class HistoricoConsumoGraficoEvolucaoView : UseContentPage
    {
        StackLayout stackContent;
        UseLabel lbSemDados;

        HistoricoConsumoView historicoConsumoView;
        UseChart chartEvolucao;
        UsePicker pickerPeriodo;

        /// <summary>
        /// InitComponent has to run before Content is assigned, because stackContent is only built
        /// there.
        /// </summary>
        public HistoricoConsumoGraficoEvolucaoView(HistoricoConsumoView _historicoConsumoView) : base(TipoTitulo.ApelidoUC)
        {
            historicoConsumoView = _historicoConsumoView;
            this.Padding = 0;
            InitComponent();
            this.Content = stackContent;
        }

        private void InitComponent()
        {
            pickerPeriodo = new UsePicker()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                DisplayMember = "Descricao",
                ValueMember = "Id",
                ItemsSource = historicoConsumoView.ListaPeriodos
            };

            // ListaPeriodos must hold at least one period, since the Id of the first entry is read
            // directly.
            pickerPeriodo.Value = historicoConsumoView.ListaPeriodos.FirstOrDefault().Id;

            // The handler is attached only after the initial value has been set.
            pickerPeriodo.SelectedIndexChanged += pickerPeriodo_SelectedIndexChanged;

            // The chart is created here so that chartEvolucao already exists when it is placed in
            // the layout below.
            this.createChartEvolucao();

            // Stays hidden until AtualizaDadosHistorico receives a list with no usable points.
            lbSemDados = new UseLabel
            {
                Text = "Não há informações para gerar o gráfico.",
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false
            };

            this.stackContent = new StackLayout()
            {
                Style = ThemeStyle.StackContent,
                Padding = 0,
                Children =
                {
                    new UseTitle("Evolução de consumo", false),
                    new StackLayout
                    {
                        Style = ThemeStyle.StackContent,
                        Padding = new Thickness(10,0,10, 25),
                        Children =
                        {
                            pickerPeriodo,
                            lbSemDados,
                            chartEvolucao
                        }
                    }
                }
            };
        }

        private void pickerPeriodo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Id goes through its text form, so any Id whose text is an integer works, e.g. 3
            // becomes idPeriodo 3.
            int idPeriodo = int.Parse((pickerPeriodo.SelectedItem as EnumDado).Id.ToString());
            historicoConsumoView.AtualizaFiltro(idPeriodo);
        }

        private void createChartEvolucao()
        {
            this.chartEvolucao = new UseChart
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // X values are the month label strings set in Nome, so a category axis is used, tilted
            // -45 degrees so the labels fit.
            var eixoX = new CategoryAxis()
            {
                ShowMajorGridLines = false,
                LabelRotationAngle = -45
            };

            this.chartEvolucao.PrimaryAxis = eixoX;

            var eixoY = new NumericalAxis
            {
                Title = new ChartAxisTitle { Text = "Consumo kWh" },
            };

            eixoY.LabelCreated += eixoY_LabelCreated;

            this.chartEvolucao.SecondaryAxis = eixoY;


            this.chartEvolucao.Legend = new ChartLegend();
            this.chartEvolucao.Legend.DockPosition = LegendPlacement.Bottom;

            // The trackball shows only the value of the point nearest the touch, in the theme
            // colour.
            var behavior = new ChartTrackballBehaviorExt
            {
                LabelStyle = new ChartTrackballLabelStyle
                {
                    BackgroundColor = VariaveisTheme.CorTheme
                },
                
                LabelDisplayMode = TrackballLabelDisplayMode.NearestPoint,
                ShowLine = false,
            };

            this.chartEvolucao.ChartBehaviors.Add(behavior);
        }

        private void eixoY_LabelCreated(object sender, ChartAxisLabelEventArgs e)
        {
            // The label text is parsed and rewritten with group separators and no decimals in the
            // current culture, e.g. 1234.5 becomes "1,235" under en-US.
            double value = Convert.ToDouble(e.LabelContent);
            e.LabelContent = value.ToString("N0");
        }

        public void AtualizaDadosHistorico(List<HistoricoConsumoEvolucaoDTO> listaDto, int _idPeriodo)
        {
            try
            {

                // Detached while the picker is set in code, so that a change raised here does not
                // call AtualizaFiltro again; it is reattached once the value is set.
                this.pickerPeriodo.SelectedIndexChanged -= pickerPeriodo_SelectedIndexChanged;

                // Matches on the text form of Id; First throws when no period matches _idPeriodo.
                this.pickerPeriodo.SelectedItem = this.historicoConsumoView.ListaPeriodos.Where(p => p.Id.ToString().Equals(_idPeriodo.ToString())).First();
                this.pickerPeriodo.Value = (this.pickerPeriodo.SelectedItem as EnumDado).Id;

                this.pickerPeriodo.SelectedIndexChanged += pickerPeriodo_SelectedIndexChanged;

                List<HistoricoConsumoEvolucaoDTO> listaSemNull = new List<HistoricoConsumoEvolucaoDTO>();

                foreach (var item in listaDto)
                {
                    // Only entries with a KwhReal value are charted; the others are left out.
                    if (item.KwhReal != null)
                        listaSemNull.Add(item);
                }

                // Exactly one of the chart and the no-data label is visible.
                this.chartEvolucao.IsVisible = (listaSemNull.Count > 0);
                lbSemDados.IsVisible = (listaSemNull.Count.Equals(0));

                // When nothing is left, the earlier series stay in the hidden chart.
                if (listaSemNull.Count == 0) return;

                CultureInfo ptBR = new ApplicationController().GetPtBrCultureInfo();

                // Cleared so that each update replaces the line instead of adding another one.
                this.chartEvolucao.Series.Clear();

                // Converte competencia para string e 
                // Cria os labels dos meses
                foreach (var item in listaSemNull)
                {
                    // Writes the label onto the DTOs themselves: a month abbreviation and a
                    // four-digit year, formatted with the pt-BR culture.
                    item.Nome = item.Competencia.ToString("MMM/yyyy", ptBR);
                }

                // Binding is by property name, so renaming Nome or KwhReal on the DTO breaks the
                // chart without a compile error.
                var lineSeries = new LineSeries
                {
                    Color = VariaveisTheme.CorTheme,
                    Label = "Consumo",
                    XBindingPath = "Nome",
                    YBindingPath = "KwhReal",
                    ItemsSource = listaSemNull,
                    LegendIcon = ChartLegendIcon.SeriesType
                    
                };

                this.chartEvolucao.Series.Add(lineSeries);

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
