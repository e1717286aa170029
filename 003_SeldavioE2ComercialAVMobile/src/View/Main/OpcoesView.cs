/*
 * Builds the side menu page for the logged-in UC. The constructor sets the page's BindingContext
 * to VariaveisAmbiente.UCLogada and then calls InitComponent to build the controls. It lays them
 * out as two navigation tiles, a tile and edit icon for the current login, a grid of that UC's
 * fields, and a list of other saved logins plus fixed entries. Grid labels bind to paths under
 * "Uc" through the inherited page context, while tileUcLogada gets its own context from
 * UCLogada.Login in the BindingContextChanged handler. AtualizarLista rebuilds the list from
 * LoginController on the main thread and can be called again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Seldavio.E2.Comercial.AV.Mobile.Controller;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseContentPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseImage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLine;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseListView;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTile;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Converter;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Model;
using Seldavio.E2.Comercial.AV.Mobile.View.UC;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.View.Main
{
    public class OpcoesView : UseContentPage
    {
        #region Componentes
        /// <summary>
        /// Labels come in pairs: a bold "Titulo" label with fixed text and an italic value label
        /// bound to the UC, placed side by side in gridDadosUCLogada.
        /// </summary>
        private UseLabel lbTituloUC;
        private UseLabel lbNumeroUC;
        private UseLabel lbTituloNome;
        private UseLabel lbNomeUC;
        private UseLabel lbTituloEndereco;
        private UseLabel lbEnderecoUC;
        private UseLabel lbTituloBairro;
        private UseLabel lbBairroUC;

        private UseLabel lbTituloRegiao;
        private UseLabel lbRegiaoUC;
        private Grid gridDadosUCLogada;

        /// <summary>
        /// Public, unlike the other components, so the list can be reached from outside this page.
        /// </summary>
        public UseListView listMenuOpcoes;

        private UseTileBasico tileUcLogada;
        private UseTileBasico tileInicio;
        private UseTileBasico tileGerenciarUCs;
        private UseImage imgEditarUC;

        #endregion Componentes

        #region Construtor
        public OpcoesView() : base(TipoTitulo.Personalizado)
        {
            this.Title = "Menu";
            this.Icon = "iconMenu";
            // Assigned before InitComponent and before the BindingContextChanged subscription, so
            // the bound labels resolve against UCLogada once they join the tree.
            this.BindingContext = VariaveisAmbiente.UCLogada;

            // InitComponent must run before Content is built, because the layout below references
            // the fields it creates; otherwise null children would be added.
            InitComponent();
            
            this.Padding = 0;
            Content = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,

                Spacing = 10,
                Padding = new Thickness(0, 20, 0, 0),
                Children = 
                {
                    new StackLayout()
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Orientation = StackOrientation.Vertical,

                        Spacing = 0,
                        Padding = new Thickness(10, 0, 10, 0),
                        Children = 
                        {
                            tileInicio,
                            tileGerenciarUCs
                        }
                    },

                    new UseLine(),

                    new StackLayout()
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Orientation = StackOrientation.Vertical,

                        Spacing = 0,
                        Padding = new Thickness(10, 0, 10, 0),
                        Children = 
                        {
                            new StackLayout()
                            {
                                VerticalOptions = LayoutOptions.Start,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                Orientation = StackOrientation.Horizontal,

                                Children = 
                                {
                                    tileUcLogada,
                                    imgEditarUC
                                }
                            },
                            gridDadosUCLogada
                        }
                    },

                    new UseLine(),

                    new StackLayout()
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Orientation = StackOrientation.Vertical,

                        Spacing = 0,
                        Padding = new Thickness(10, 0, 10, 0),
                        Children = 
                        {
                            listMenuOpcoes,
                        }
                    }
                }
            };
            
            // Subscribed after the assignment at the top of the constructor, so that first
            // assignment does not invoke the handler; only later changes of the page's
            // BindingContext reach it.
            this.BindingContextChanged += OpcoesView_BindingContextChanged;
        }
        private void OpcoesView_BindingContextChanged(object sender, EventArgs e)
        {
            // When the page context is cleared, the tile keeps whatever context it had before.
            if (this.BindingContext == null)
            {
                return;
            }

            // The value comes from the static VariaveisAmbiente.UCLogada, not from the new
            // BindingContext; the null check only guards on the page's own context.
            tileUcLogada.BindingContext = VariaveisAmbiente.UCLogada.Login;
        }
        private void InitComponent()
        {
            lbTituloUC = new UseLabel()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                FontSize = Utils.FontSize(NamedSize.Small),
                FontAttributes = FontAttributes.Bold,
                Text = "UC",
                InputTransparent = true
            };

            lbNumeroUC = new UseLabel()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                FontAttributes = FontAttributes.Italic,
                FontSize = Utils.FontSize(NamedSize.Small),
                InputTransparent = true
            };

            // Relative path, resolved against the inherited page context (UCLogada), so it reads
            // UCLogada.Uc.CodigoUc.
            lbNumeroUC.SetBinding(Label.TextProperty, "Uc.CodigoUc");

            lbTituloNome = new UseLabel()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                FontSize = Utils.FontSize(NamedSize.Small),
                FontAttributes = FontAttributes.Bold,
                Text = "Nome",
                InputTransparent = true
            };

            lbNomeUC = new UseLabel()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                FontAttributes = FontAttributes.Italic,
                FontSize = Utils.FontSize(NamedSize.Small),
                InputTransparent = true
            };

            lbNomeUC.SetBinding(Label.TextProperty, "Uc.Nome");

            lbTituloEndereco = new UseLabel()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                FontSize = Utils.FontSize(NamedSize.Small),
                FontAttributes = FontAttributes.Bold,
                Text = "Endereço",
                InputTransparent = true
            };

            lbEnderecoUC = new UseLabel()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                FontAttributes = FontAttributes.Italic,
                FontSize = Utils.FontSize(NamedSize.Small),
                InputTransparent = true
            };

            lbEnderecoUC.SetBinding(Label.TextProperty, "Uc.Endereco");

            lbTituloBairro = new UseLabel()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                FontSize = Utils.FontSize(NamedSize.Small),
                FontAttributes = FontAttributes.Bold,
                Text = "Bairro",
                InputTransparent = true
            };

            lbBairroUC = new UseLabel()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                FontAttributes = FontAttributes.Italic,
                FontSize = Utils.FontSize(NamedSize.Small),
                InputTransparent = true
            };

            // Binds the whole Uc object rather than one property, so the converter receives the UC
            // itself and the label shows whatever the converter returns for it.
            lbBairroUC.SetBinding(Label.TextProperty, "Uc", converter: new IdBairroToBairroConverter());

            lbTituloRegiao = new UseLabel()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                FontSize = Utils.FontSize(NamedSize.Small),
                FontAttributes = FontAttributes.Bold,
                Text = "Município",
                InputTransparent = true
            };

            lbRegiaoUC = new UseLabel()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                FontAttributes = FontAttributes.Italic,
                FontSize = Utils.FontSize(NamedSize.Small),
                InputTransparent = true
            };

            // Binds the single CodigoRegiao property through the converter; the label text is the
            // converter's output, not the raw code.
            lbRegiaoUC.SetBinding(Label.TextProperty, "Uc.CodigoRegiao", converter: new IdRegiaoToRegiaoConverter());

            //TILES
            tileInicio = new UseTileBasico(PosicaoImagem.Inicio);
            tileInicio.HorizontalOptions = LayoutOptions.FillAndExpand;
            tileInicio.SetText("Início");
            tileInicio.SetImageSource("ImgHome");
            tileInicio.Clicked += tileInicio_Clicked;

            tileGerenciarUCs = new UseTileBasico(PosicaoImagem.Inicio);
            tileGerenciarUCs.HorizontalOptions = LayoutOptions.FillAndExpand;
            tileGerenciarUCs.SetText("Gerenciar UCs");
            tileGerenciarUCs.SetImageSource("ImgConfig");
            tileGerenciarUCs.Clicked += tileGerenciarUCs_Clicked;

            tileUcLogada = new UseTileBasico(PosicaoImagem.Inicio);
            tileUcLogada.HorizontalOptions = LayoutOptions.FillAndExpand;
            // Avatar and Apelido resolve against the tile's own BindingContext, which
            // OpcoesView_BindingContextChanged sets to UCLogada.Login, not against the page's
            // UCLogada.
            tileUcLogada.imgTile.SetBinding(Image.SourceProperty, "Avatar", converter: new Infra.Converter.ImageSourceConverter());
            tileUcLogada.lbText.SetBinding(Label.TextProperty, "Apelido");
            tileUcLogada.Clicked += tileUcLogada_Clicked;

            // HasUnevenRows lets each OpcoesViewCell size itself, so header, separator and normal
            // entries built by GetItensMenu can have different heights.
            listMenuOpcoes = new UseListView()
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemTemplate = new DataTemplate(typeof(OpcoesViewCell)),
                BackgroundColor = Color.Transparent,
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true
            };

            // Five Auto rows, one per label pair. The star widths split the space 2:4, so the
            // title column gets one third. For example, 300 units minus 5 padding on each side
            // leaves 290, giving about 96.7 for titles and 193.3 for values.
            gridDadosUCLogada = new Grid()
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                Padding = 5,
                RowDefinitions = {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) }
                }
            };
            
            // Children.Add takes (view, column, row): titles go in column 0 and values in column
            // 1, one row per field.
            gridDadosUCLogada.Children.Add(lbTituloUC, 0, 0);
            gridDadosUCLogada.Children.Add(lbNumeroUC, 1, 0);
            gridDadosUCLogada.Children.Add(lbTituloNome, 0, 1);
            gridDadosUCLogada.Children.Add(lbNomeUC, 1, 1);
            gridDadosUCLogada.Children.Add(lbTituloEndereco, 0, 2);
            gridDadosUCLogada.Children.Add(lbEnderecoUC, 1, 2);
            gridDadosUCLogada.Children.Add(lbTituloBairro, 0, 3);
            gridDadosUCLogada.Children.Add(lbBairroUC, 1, 3);
            gridDadosUCLogada.Children.Add(lbTituloRegiao, 0, 4);
            gridDadosUCLogada.Children.Add(lbRegiaoUC, 1, 4);

            // Doubles in size on tablets (40 instead of 20 in both dimensions), next to the login
            // tile in the horizontal row.
            imgEditarUC = new UseImage(true)
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = App.IsTablet ? 40 : 20,
                WidthRequest = App.IsTablet ? 40 : 20,
                Source = "ImgEditar"
            };

            // Shares the login tile's handler, so tapping either the tile or this icon opens the
            // same edit page.
            imgEditarUC.Clicked += tileUcLogada_Clicked;

            // Called after listMenuOpcoes exists. Because AtualizarLista queues its work with
            // BeginInvokeOnMainThread, ItemsSource is assigned later, not during the constructor.
            AtualizarLista();
        }

        private void tileGerenciarUCs_Clicked(object sender, EventArgs e)
        {
            // Navigates with no extra argument; the same pattern is used for the home tile below.
            App.MainPageView.NavigateTo(NavigateOpt.GerenciarUC, null);
        }
        private void tileInicio_Clicked(object sender, EventArgs e)
        {
            App.MainPageView.NavigateTo(NavigateOpt.Home, null);
        }

        private async void tileUcLogada_Clicked(object sender, EventArgs e)
        {
            // Opens a new AlterarDadosBaseUCView with both constructor arguments null, passing
            // false as the second argument to OpenInNavigation.
            await App.MainPageView.OpenInNavigation(new AlterarDadosBaseUCView(null, null), false);
        }
        #endregion Construtor

        #region Listagem
        public void AtualizarLista()
        {
            // The list is rebuilt on the UI thread, so callers on other threads can use this
            // method. Any exception from GetItensMenu, including from LoginController, is reported
            // through UseMsgError, and ItemsSource keeps its previous value.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    listMenuOpcoes.ItemsSource = GetItensMenu();
                }
                catch (Exception ex)
                {
                    this.UseMsgError(ex);
                }
            });
        }

        private List<MenuItemOpcoes> GetItensMenu()
        {
            List<MenuItemOpcoes> listOpcoes = new List<MenuItemOpcoes>();

            // With no logged-in UC the list is empty, so not even the info and "Sair" entries
            // appear.
            if (VariaveisAmbiente.UCLogada == null)
            {
                return listOpcoes;
            }

            #region Outros logins cadastrados
            // Every saved login whose CodigoUc equals the current UC's is dropped, including
            // repeats of it; other logins appear once per record, in the order RecuperarLogins
            // returns them.
            var listLogins = new LoginController().RecuperarLogins().Where(p => p.CodigoUc != VariaveisAmbiente.UCLogada.Uc.CodigoUc).ToList();
            // Header and trailing separator are added only when another login exists. For example,
            // with logins coded 10 and 20 and current UC 10, the result is five items: header
            // "Outras UCs", entry 20, separator, "Informações do aplicativo", "Sair". With no
            // other logins it is just those last two.
            if (listLogins.Count > 0)
            {
                listOpcoes.Add(new MenuItemOpcoes() { IsTitulo = true, Title = "Outras UCs" });

                foreach (var item in listLogins)
                {
                    // Each entry carries the login's CodigoUc in Id and NavigateOpt.UtilizarUC in
                    // Menu, with Apelido and Avatar as its text and icon.
                    listOpcoes.Add(new MenuItemOpcoes()
                    {
                        Title = item.Apelido,
                        IconSource = item.Avatar,
                        Menu = NavigateOpt.UtilizarUC,
                        Id = item.CodigoUc
                    });
                }

                listOpcoes.Add(new MenuItemOpcoes() { IsSeparador = true });
            }
            #endregion Outros logins cadastrados

            // These two fixed entries always close the list whenever a UC is logged in, after any
            // other-logins block.
            listOpcoes.Add(new MenuItemOpcoes() { Title = "Informações do aplicativo", IconSource = "ImgInfoAplicativo", Menu = NavigateOpt.InfoAplicativo });
            listOpcoes.Add(new MenuItemOpcoes() { Title = "Sair", IconSource = "ImgSair", Menu = NavigateOpt.Sair });

            return listOpcoes;
        }
        #endregion Listagem
    }
}
