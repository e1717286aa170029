/*
 * Lists the push notifications of the logged-in consumer unit, loaded page by page in batches of
 * limitePorPagina. The constructor calls BeginRefresh, which runs RefreshCommand: this resets to
 * page 1 and calls buscarNotificacoes. ItemAppearing asks for the next page when a row near the
 * end of the loaded items comes into view. buscarNotificacoes unhooks ItemAppearing while a
 * request is running and hooks it back in its finally block, so scrolling cannot start overlapping
 * requests. Leaving the page sets the stored notification count to zero and calls the main page's
 * AtualizaNotificacoes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Seldavio.E2.Comercial.AV.Mobile.Controller;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseContentPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseListView;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseStripedViewCell;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTitle;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Converter;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Model.DTO;
using Seldavio.E2.Comercial.AV.Mobile.View.NaoCliente.Main;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.View.Notificacoes
{
    public class NotificacoesView : UseContentPage
    {
        UseListView listViewNotificacoes;
        UseLabel lbInfoNotificacao;
        ActivityIndicator actIndicator;
        /// <summary>
        /// Holds the items of every page loaded so far. buscarNotificacoes may replace it outright
        /// with the returned list when it is empty.
        /// </summary>
        List<NotificacoesPushMobileDTO> listaNotificacoes;

        /// <summary>
        /// One-based page number passed to GetNotificacoes, moved forward by ItemAppearing and
        /// reset by a refresh.
        /// </summary>
        int paginaAtual;
        /// <summary>
        /// Page size sent with each request, and also the minimum item count before ItemAppearing
        /// tries to load more.
        /// </summary>
        int limitePorPagina;

        public NotificacoesView() : base(TipoTitulo.ApelidoUC)
        {
            listaNotificacoes = new List<NotificacoesPushMobileDTO>();
            paginaAtual = 1;
            limitePorPagina = 25;

            initComponent();
            Padding = 0;

            var viewContainer = new StackLayout();
            viewContainer.Style = ThemeStyle.StackContent;
            viewContainer.Children.Add(new UseTitle("Notificações", false));
            viewContainer.Children.Add(new StackLayout
            {
                Style = ThemeStyle.StackContentPadding,
                Children=
                {
                    lbInfoNotificacao,
                    listViewNotificacoes,
                    actIndicator
                }
            });
            Content = viewContainer;
            // Starts the first load, since BeginRefresh executes RefreshCommand and shows the
            // pull-to-refresh spinner.
            listViewNotificacoes.BeginRefresh();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Leaving the page counts as having seen the notifications, so the count is zeroed and
            // the main page updates from it.
            VariaveisAmbiente.DashboardInfo.QtdeNotificacoes = 0;
            App.MainPageView.AtualizaNotificacoes();
        }

        void initComponent()
        {
            listViewNotificacoes = new UseListView()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(typeof(NotificacoesViewCell)),
                IsPullToRefreshEnabled = true,
                HasUnevenRows = true,
                RefreshCommand = new Command(() =>
                {
                    // A refresh starts over from the first page with an empty store.
                    paginaAtual = 1;
                    listaNotificacoes.Clear();
                    buscarNotificacoes();
                })
            };
            listViewNotificacoes.ItemSelected += UseListViewNotificacoes_ItemSelected;
            listViewNotificacoes.ItemAppearing += UseListViewNotificacoes_ItemAppearing;

            lbInfoNotificacao = new UseLabel
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Text = "Nenhuma notificação encontrada para o filtro selecionado.",
                IsVisible = false
            };

            actIndicator = new ActivityIndicator
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                IsEnabled = true,
                IsRunning = true,
                IsVisible = false
            };
        }
        private void UseListViewNotificacoes_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // If fewer than one full page has been loaded, the server had no more items, so no
            // further page is requested.
            if (listaNotificacoes.Count < limitePorPagina) return;

            var notificacao = e.Item as NotificacoesPushMobileDTO;
            int indice = listaNotificacoes.IndexOf(notificacao);

            // Rows whose item is not found in listaNotificacoes are ignored.
            if (indice < 0) return;
            else if (indice + 4 >= listaNotificacoes.Count)
            {
                paginaAtual += 1;
                buscarNotificacoes();
            }
        }
        void UseListViewNotificacoes_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }
            // Clears the selection at once, so rows do not stay highlighted. The null event this
            // raises returns at the check above.
            listViewNotificacoes.SelectedItem = null;
        }

        async void buscarNotificacoes()
        {
            // Prevents ItemAppearing from starting another fetch while this one is awaiting the
            // server.
            listViewNotificacoes.ItemAppearing -= UseListViewNotificacoes_ItemAppearing;
            actIndicator.IsVisible = true;
            lbInfoNotificacao.IsVisible = false;
            try
            {
                var listaRetorno = await new PushController().GetNotificacoes(VariaveisAmbiente.UCLogada.Login.CodigoUc,
                                                                           limitePorPagina,
                                                                           paginaAtual);
                // No items returned: on the first page the store is emptied. In every case the
                // list is rebound, and the finally block still runs.
                if (listaRetorno == null || listaRetorno.Count == 0)
                {
                    if (paginaAtual == 1)
                        listaNotificacoes.Clear();
                    listViewNotificacoes.ItemsSource = listaNotificacoes;
                    return;
                }

                // On an empty store, the returned list itself becomes the store, and later pages
                // are appended to it.
                if (listaNotificacoes.Count == 0)
                    listaNotificacoes = listaRetorno;
                else
                    listaNotificacoes.AddRange(listaRetorno);

                // A copy, so the list view sees a new source and shows the added page.
                listViewNotificacoes.ItemsSource = listaNotificacoes.ToList();
            }

            catch (Exception ex)
            {
                // The failed page is asked for again on the next scroll.
                if (paginaAtual > 1)
                    paginaAtual -= 1;
                UseMsgError(ex);
            }
            finally
            {
                // The "none found" label appears only when nothing at all is loaded, including
                // after a failed first page.
                if (listaNotificacoes.Count == 0)
                    lbInfoNotificacao.IsVisible = true;

                // Stops the refresh spinner started by BeginRefresh or by a pull; a fetch started
                // by scrolling leaves it off.
                if (listViewNotificacoes.IsRefreshing)
                    listViewNotificacoes.EndRefresh();

                actIndicator.IsVisible = false;
                listViewNotificacoes.ItemAppearing += UseListViewNotificacoes_ItemAppearing;
            }
        }
    }

    /// <summary>
    /// Row template for one notification: Titulo in bold, then Mensagem and MaisDetalhes with word
    /// wrap, stacked vertically with 5 units of spacing and padding.
    /// </summary>
    public class NotificacoesViewCell : UseStripedViewCell
    {
        public NotificacoesViewCell()
        {
            var lbTitulo = new UseLabel
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontAttributes = FontAttributes.Bold
            };
            lbTitulo.SetBinding(Label.TextProperty, "Titulo");

            var lbMensagemCurta = new UseLabel
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                LineBreakMode = LineBreakMode.WordWrap,
            };
            lbMensagemCurta.SetBinding(Label.TextProperty, "Mensagem");

            var lbMensagemLonga = new UseLabel
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                LineBreakMode = LineBreakMode.WordWrap,
            };
            lbMensagemLonga.SetBinding(Label.TextProperty, "MaisDetalhes");

            var viewContainer = new StackLayout()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 5,
                Padding = 5,
                Children =
                {
                    lbTitulo,
                    lbMensagemCurta,
                    lbMensagemLonga
                }
            };
            View = viewContainer;
        }
    }
}
