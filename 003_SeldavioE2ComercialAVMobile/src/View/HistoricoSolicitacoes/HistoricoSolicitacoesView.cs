/*
 * Shows the customer's recent service requests, with a picker that chooses how many to load: 5,
 * 10, 15 or 20. The constructor builds the controls, lays them out and starts a first load of 5.
 * Each picker change loads the list again through SolicitacoesController. A loading indicator is
 * shown during each load, and on an empty result a notice replaces the list. Tapping a row maps it
 * to a DetalhesHistoricoDto, opens the detail page and then clears the selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Seldavio.E2.Comercial.AV.Mobile.Controller;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseContentPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseImage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseListView;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UsePicker;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.View.DetalhesAtendimento;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTitle;
using Seldavio.E2.Comercial.AV.Mobile.Model.DTO;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.View.HistoricoSolicitacoes
{
    public class HistoricoSolicitacoesView : UseContentPage
    {
        UseLabel lbTitulo;
        UseLabel lbInfoRegistros;
        UsePicker pickerQuantidade;
        UseListView listViewSolicitacoes;

        /// <summary>
        /// The property builds a new list on every read, so the picker's ItemsSource and the
        /// First() used for its default are different instances; the default is matched by the Id
        /// string through Value.
        /// </summary>
        private List<EnumDado> listaQuantidade =>
            new List<EnumDado>()
            {
                new EnumDado() {Id = "5", Descricao = "5 últimos"},
                new EnumDado() {Id = "10", Descricao = "10 últimos"},
                new EnumDado() {Id = "15", Descricao = "15 últimos"},
                new EnumDado() {Id = "20", Descricao = "20 últimos"}
            };
        public HistoricoSolicitacoesView() : base(TipoTitulo.ApelidoUC)
        {
            Padding = 0;
            initComponent();

            var stackLocal = new StackLayout
            {
                Style = ThemeStyle.StackContent,
                Children =
                {
                    new UseTitle("Consultar serviços",false),
                    new StackLayout
                    {
                        Style = ThemeStyle.StackContentPadding,
                        Children =
                        {
                            lbTitulo,
                            pickerQuantidade,
                            listViewSolicitacoes,
                            lbInfoRegistros
                        }
                    }

                }
            };

            Content = stackLocal;
            // This first load asks for 5, which matches the "5" entry that the picker selects by
            // default.
            BuscaSolicitacoes(5);
        }

        private void initComponent()
        {

            lbTitulo = new UseLabel()
            {
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Text = "Acompanhe o andamento de suas solicitações de serviço.",
                FontSize = Utils.FontSize(NamedSize.Small)
            };
            pickerQuantidade = new UsePicker
            {
                HorizontalOptions =LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                DisplayMember = "Descricao",
                ValueMember = "Id",
                ItemsSource = listaQuantidade
            };
            // The handler is attached only after the default is set, so a change caused by this
            // assignment does not start a second load; the constructor makes the first load.
            pickerQuantidade.Value = listaQuantidade.First().Id;
            pickerQuantidade.SelectedIndexChanged += pickerQuantidade_SelectedIndexChanged;
            listViewSolicitacoes = new UseListView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions =LayoutOptions.FillAndExpand,
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                ItemTemplate = new DataTemplate(typeof(HistoricoSolicitacoesViewCell))
            };
            // Each row tap opens the detail page for that request.
            listViewSolicitacoes.ItemSelected += listViewSolicitacoes_ItemSelected;
            lbInfoRegistros = new UseLabel
            {
                Text = "Não há nenhum serviço para esta UC.",
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions =LayoutOptions.FillAndExpand,
                IsVisible = false
            };
        }


        private void pickerQuantidade_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A cleared selection raises the event with no item, and that case is ignored.
            if (pickerQuantidade.SelectedItem != null)
            {
                try
                {
                    var item = pickerQuantidade.SelectedItem as EnumDado;
                    // The Id string is parsed into the count, e.g. "15" becomes 15. A parse error,
                    // or an item that is not an EnumDado, is caught and shown through UseMsgError.
                    BuscaSolicitacoes(int.Parse(item.Id.ToString()));
                }
                catch (Exception ex)
                {
                    UseMsgError(ex);
                }
            }
        }

        private async void listViewSolicitacoes_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // The selection is set back to null after navigation, which raises this event again;
            // this return ends that second call.
            if (e.SelectedItem == null) return;
            var protocolo = e.SelectedItem as HistoricoSolicitacoesMobileDTO;

            // Only the fields the detail page needs are copied; NomeSituacao fills both
            // NomeSituacao and NomeStatus.
            var protocoloDto = new DetalhesHistoricoDto()
            {
                CodigoAtendWeb = protocolo.CodigoAtendWeb,
                NomeSituacao = protocolo.NomeSituacao,
                NomeStatus = protocolo.NomeSituacao,
                DataHora = protocolo.DataSol,
                Requerente = protocolo.Requerente,
                NomeServico = protocolo.NomeServico,
                Solicitacao = protocolo.Descricao
            };
            // Navigation is awaited before the selection is cleared. Clearing it lets a later tap
            // on the same row raise ItemSelected again.
            await App.MainPageView.OpenInNavigation(new DetalhesAtendimentoView("Detalhes da solicitação", protocoloDto),
                false);

            (sender as Infra.Componentes.UseListView.UseListView).SelectedItem = null;
            return;
        }

        /// <summary>
        /// As an async void method, its callers cannot await it, so picker changes in quick
        /// succession can start loads that overlap; the one that finishes last sets the list.
        /// </summary>
        private async void BuscaSolicitacoes(int quantidade)
        {
            try
            {
                // The finally block hides the indicator again whether the request succeeds or
                // fails.
                AlertUtils.ShowLoading("Buscando solicitações");
                var listaSolicitacoesMobile = await new SolicitacoesController().GetHistoricoSolicitacoes(quantidade);
                listViewSolicitacoes.ItemsSource = listaSolicitacoesMobile;

                // The list and the notice are shown in turn: an empty result hides the list and
                // shows lbInfoRegistros.
                listViewSolicitacoes.IsVisible = listaSolicitacoesMobile.Count > 0;
                lbInfoRegistros.IsVisible = listaSolicitacoesMobile.Count == 0;
            }
            catch (Exception ex)
            {
                UseMsgError(ex);
            }
            finally
            {
                AlertUtils.HideLoading();
            }
        }


    }
}
