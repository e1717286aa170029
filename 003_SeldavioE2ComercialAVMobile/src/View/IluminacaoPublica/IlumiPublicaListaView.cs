/*
 * Shows a searchable list of the public-lighting contact for each municipality, built entirely
 * from entries created in code. The constructor fills listaDeResponsaveis, then creates the
 * controls bound to it, then stacks them under a title; that order matters because each step reads
 * fields the previous one set. Typing in the search box swaps the list's ItemsSource between the
 * full list and a filtered copy, and never changes the full list itself. A selected row is cleared
 * at once, so rows only display data; calling is handled inside each row's cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseContentPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseEntry;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseListView;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTitle;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.View.IluminacaoPublica
{
    public class IlumiPublicaListaView : UseContentPage
    {
        UseLabel lbExplicacao;
        UseEntry entryBuscar;
        UseListView listViewResponsaveis;
        /// <summary>
        /// Full, unfiltered source of rows. The list view's ItemsSource points either at this list
        /// or at a filtered copy of it, so this field must stay the master data.
        /// </summary>
        List<Model.IlumiPublicaModel> listaDeResponsaveis;
        /// <summary>
        /// The base is built with TipoTitulo.Personalizado and the flag then picks the title type:
        /// true, the default, gives ApelidoUC, and false gives NomeCoop. Page padding is set to 0,
        /// and the inner stack gets ThemeStyle.StackContentPadding in initLayout instead.
        /// </summary>
        public IlumiPublicaListaView(bool _cliente = true) : base(TipoTitulo.Personalizado)
        {
            Padding = 0;

            if (_cliente)
                SetTipoTitle(TipoTitulo.ApelidoUC);
            else
                SetTipoTitle(TipoTitulo.NomeCoop);
            // buscaLista must run before initComponent, which hands listaDeResponsaveis to the
            // list view as ItemsSource. Reversed, the list would start with a null source and the
            // search handler would throw on the null field.
            buscaLista();
            initComponent();
            // initLayout comes last because it places the controls that initComponent creates; run
            // earlier, it would add null children.
            initLayout();
        }

        /// <summary>
        /// Builds the fixed set of 37 entries, each with a city name, the responsible body and a
        /// phone number. It stores them in listaDeResponsaveis in the order listed, which is the
        /// order the list shows when there is no search text. The search filter trims and
        /// lowercases each NomeCidade, so every entry must set it; an entry without one would make
        /// filtering throw.
        /// </summary>
        private void buscaLista()
        {
            var _info1 = new Model.IlumiPublicaModel
            {
                NomeCidade = "Rodeio Bonito",
                NomeResponsavel = "Prefeitura Municipal",
                TelefoneResponsavel = "(55) 3798-1155"
            };

            var _info2 = new Model.IlumiPublicaModel
            {
                NomeCidade = "Palmeira das Missões",
                NomeResponsavel = "Prefeitura Municipal",
                TelefoneResponsavel = "(55) 3742-7305"
            };
            var _info3 = new Model.IlumiPublicaModel
            {
                NomeCidade = "Frederico Westphalen",
                NomeResponsavel = "Prefeitura Municipal",
                TelefoneResponsavel = "(55) 3744-5050"
            };
            var _info4 = new Model.IlumiPublicaModel
            {
                NomeCidade = "Planalto",
                NomeResponsavel = "Prefeitura Municipal",
                TelefoneResponsavel = "(55) 3794-1122"
            };
            var _info5 = new Model.IlumiPublicaModel
            {
                NomeCidade = "Seberi",
                NomeResponsavel = "Prefeitura Municipal",
                TelefoneResponsavel = "(55) 3746-1122"
            };
            var _info6 = new Model.IlumiPublicaModel
            {
                NomeCidade = "Coronel Bicaco",
                NomeResponsavel = "Prefeitura Municipal",
                TelefoneResponsavel = "(55) 3557-1155"
            };
            var _info7 = new Model.IlumiPublicaModel
            {
                NomeCidade = "Iraí",
                NomeResponsavel = "Prefeitura Municipal",
                TelefoneResponsavel = "(55) 3745-1288"
            };
            var _info8 = new Model.IlumiPublicaModel
            {
                NomeCidade = "Alpestre",
                NomeResponsavel = "Prefeitura Municipal",
                TelefoneResponsavel = "(55) 3796-1166"
            };
            var _info9 = new Model.IlumiPublicaModel
            {
                NomeCidade = "Palmitinho",
                NomeResponsavel = "Prefeitura Municipal",
                TelefoneResponsavel = "(55) 3791-1123"
            };
            var _info10 = new Model.IlumiPublicaModel
            {
                NomeCidade = "Vicente Dutra",
                NomeResponsavel = "Prefeitura Municipal",
                TelefoneResponsavel = "(55) 3737-1125"
            };
            var _info11 = new Model.IlumiPublicaModel
            {
                NomeCidade = "Braga",
                NomeResponsavel = "Prefeitura Municipal",
                TelefoneResponsavel = "(55) 3559-1133"
            };
            var _info12 = new Model.IlumiPublicaModel
            {
                NomeCidade = "Miraguaí",
                NomeResponsavel = "Prefeitura Municipal",
                TelefoneResponsavel = "(55) 3554-2300"
            };
            var _info13 = new Model.IlumiPublicaModel
            {
                NomeCidade = "Caiçara",
                NomeResponsavel = "Prefeitura Municipal",
                TelefoneResponsavel = "(55) 3738-1212"
            };
            var _info14 = new Model.IlumiPublicaModel
            {
                NomeCidade = "Tenente Portela",
                NomeResponsavel = "Prefeitura Municipal",
                TelefoneResponsavel = "(55) 3551-1454"
            };
            var _info15 = new Model.IlumiPublicaModel
            {
                NomeCidade = "Erval Seco",
                NomeResponsavel = "Prefeitura Municipal",
                TelefoneResponsavel = "(55) 3748-1200"
            };
            var _info16 = new Model.IlumiPublicaModel
            {
                NomeCidade = "Redentora",
                NomeResponsavel = "Prefeitura Municipal",
                TelefoneResponsavel = "(55) 3556-1174"
            };
            var _info17 = new Model.IlumiPublicaModel
            {
                NomeCidade = "Pinhal",
                NomeResponsavel = "Prefeitura Municipal",
                TelefoneResponsavel = "(55) 3754-1105"
            };
            var _info18 = new Model.IlumiPublicaModel
            {
                NomeCidade = "Jaboticaba",
                NomeResponsavel = "Prefeitura Municipal",
                TelefoneResponsavel = "(55) 3743-1122"
            };
            var _info19 = new Model.IlumiPublicaModel
            {
                NomeCidade = "Vista Alegre",
                NomeResponsavel = "Prefeitura Municipal",
                TelefoneResponsavel = "(55) 3730-1020"
            };
            var _info20 = new Model.IlumiPublicaModel
            {
                NomeCidade = "Cerro Grande",
                NomeResponsavel = "Prefeitura Municipal",
                TelefoneResponsavel = "(55) 3756-1100"
            };
            var _info21 = new Model.IlumiPublicaModel
            {
                NomeCidade = "Taquaruçu do Sul",
                NomeResponsavel = "Prefeitura Municipal",
                TelefoneResponsavel = "(55) 3739-1079"
            };
            var _info22 = new Model.IlumiPublicaModel
            {
                NomeCidade = "Novo Tiradentes",
                NomeResponsavel = "Prefeitura Municipal",
                TelefoneResponsavel = "(55) 3797-1100"
            };
            var _info23 = new Model.IlumiPublicaModel
            {
                NomeCidade = "Boa Vista das Missões",
                NomeResponsavel = "Prefeitura Municipal",
                TelefoneResponsavel = "(55) 3747-1090"
            };
            var _info24 = new Model.IlumiPublicaModel
            {
                NomeCidade = "São José das Missões",
                NomeResponsavel = "Prefeitura Municipal",
                TelefoneResponsavel = "(55) 3753-1106"
            };
            var _info25 = new Model.IlumiPublicaModel
            {
                NomeCidade = "Ametista do Sul",
                NomeResponsavel = "Prefeitura Municipal",
                TelefoneResponsavel = "(55) 3752-1122"
            };
            var _info26 = new Model.IlumiPublicaModel
            {
                NomeCidade = "Sagrada Família",
                NomeResponsavel = "Prefeitura Municipal",
                TelefoneResponsavel = "(55) 98454-9204"
            };
            var _info27 = new Model.IlumiPublicaModel
            {
                NomeCidade = "Lajeado do Bugre",
                NomeResponsavel = "Prefeitura Municipal",
                TelefoneResponsavel = "(55) 3616-5105"
            };
            var _info28 = new Model.IlumiPublicaModel
            {
                NomeCidade = "Novo Barreiro",
                NomeResponsavel = "Prefeitura Municipal",
                TelefoneResponsavel = "(55) 3757-1100"
            };
            var _info29 = new Model.IlumiPublicaModel
            {
                NomeCidade = "Dois Irmãos das Missões",
                NomeResponsavel = "Prefeitura Municipal",
                TelefoneResponsavel = "(55) 3751-1050"
            };
            var _info30 = new Model.IlumiPublicaModel
            {
                NomeCidade = "Cristal do Sul",
                NomeResponsavel = "Prefeitura Municipal",
                TelefoneResponsavel = "(55) 3616-2215"
            };
            var _info31 = new Model.IlumiPublicaModel
            {
                NomeCidade = "Liberato Salzano",
                NomeResponsavel = "Prefeitura Municipal",
                TelefoneResponsavel = "(55) 3755-1133"
            };
            var _info32 = new Model.IlumiPublicaModel
            {
                NomeCidade = "Sarandi",
                NomeResponsavel = "Prefeitura Municipal",
                TelefoneResponsavel = "(54) 3361-5600"
            };

            var _info33 = new Model.IlumiPublicaModel
            {
                NomeCidade = "Pinheirinho do Vale",
                NomeResponsavel = "Prefeitura Municipal",
                TelefoneResponsavel = "(55) 3792-1102"
            };
            var _info34 = new Model.IlumiPublicaModel
            {
                NomeCidade = "Campo Novo",
                NomeResponsavel = "Prefeitura Municipal",
                TelefoneResponsavel = "(55) 3528-1300"
            };
            var _info35 = new Model.IlumiPublicaModel
            {
                NomeCidade = "Três Passos",
                NomeResponsavel = "Prefeitura Municipal",
                TelefoneResponsavel = "(55) 3522-0400"
            };
            var _info36 = new Model.IlumiPublicaModel
            {
                NomeCidade = "São Pedro das Missões",
                NomeResponsavel = "Prefeitura Municipal",
                TelefoneResponsavel = "(55) 3617-1141"
            };
            var _info37 = new Model.IlumiPublicaModel
            {
                NomeCidade = "Santo Augusto",
                NomeResponsavel = "Prefeitura Municipal",
                TelefoneResponsavel = "(55) 3781-5235"
            };


            // A new List is created on every call and replaces any earlier one. Entries are added
            // in declaration order, _info1 first, and the filter keeps that order because Where
            // preserves sequence.
            listaDeResponsaveis = new List<Model.IlumiPublicaModel>();
            listaDeResponsaveis.Add(_info1);
            listaDeResponsaveis.Add(_info2);
            listaDeResponsaveis.Add(_info3);
            listaDeResponsaveis.Add(_info4);
            listaDeResponsaveis.Add(_info5);
            listaDeResponsaveis.Add(_info6);
            listaDeResponsaveis.Add(_info7);
            listaDeResponsaveis.Add(_info8);
            listaDeResponsaveis.Add(_info9);
            listaDeResponsaveis.Add(_info10);
            listaDeResponsaveis.Add(_info11);
            listaDeResponsaveis.Add(_info12);
            listaDeResponsaveis.Add(_info13);
            listaDeResponsaveis.Add(_info14);
            listaDeResponsaveis.Add(_info15);
            listaDeResponsaveis.Add(_info16);
            listaDeResponsaveis.Add(_info17);
            listaDeResponsaveis.Add(_info18);
            listaDeResponsaveis.Add(_info19);
            listaDeResponsaveis.Add(_info20);
            listaDeResponsaveis.Add(_info21);
            listaDeResponsaveis.Add(_info22);
            listaDeResponsaveis.Add(_info23);
            listaDeResponsaveis.Add(_info24);
            listaDeResponsaveis.Add(_info25);
            listaDeResponsaveis.Add(_info26);
            listaDeResponsaveis.Add(_info27);
            listaDeResponsaveis.Add(_info28);
            listaDeResponsaveis.Add(_info29);
            listaDeResponsaveis.Add(_info30);
            listaDeResponsaveis.Add(_info31);
            listaDeResponsaveis.Add(_info32);
            listaDeResponsaveis.Add(_info33);
            listaDeResponsaveis.Add(_info34);
            listaDeResponsaveis.Add(_info35);
            listaDeResponsaveis.Add(_info36);
            listaDeResponsaveis.Add(_info37);




        }

        /// <summary>
        /// Creates the explanation label, the list view and the search entry, and attaches each
        /// handler right after its control is created, so everything is wired before initLayout
        /// places it on screen.
        /// </summary>
        private void initComponent()
        {

            lbExplicacao = new UseLabel
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                FontSize = Utils.FontSize(NamedSize.Small),
                Text = "Escolha o município desejado para entrar em contato com o responsável"
            };

            // Each row is an IlumiPublicaListaViewCell created from the DataTemplate, with its
            // BindingContext set to that row's IlumiPublicaModel. HasUnevenRows lets each row take
            // the height its auto-sized grid needs instead of a fixed row height, and separators
            // are hidden.
            listViewResponsaveis = new UseListView
            {

                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemsSource = listaDeResponsaveis,
                ItemTemplate = new DataTemplate(typeof(IlumiPublicaListaViewCell)),
                HasUnevenRows = true
            };

            listViewResponsaveis.ItemSelected += listViewResponsaveis_ItemSelected;

            entryBuscar = new UseEntry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                Placeholder = "Pesquisar"
            };

            // TextChanged fires on every edit, so the list is refiltered as the user types, with
            // no search button.
            entryBuscar.TextChanged += entryBuscar_TextChanged;
        }

        /// <summary>
        /// Recomputes the list's ItemsSource from the entry's current text. Non-empty text keeps
        /// the entries whose city name, trimmed, lowercased and passed through Utils.RemoveAcentos,
        /// contains the search text treated the same way. Example, if RemoveAcentos leaves plain
        /// letters unchanged: "Palm" becomes "palm" and leaves two rows, Palmeira das Missões and
        /// Palmitinho, in their original order. Whitespace-only text is not empty, so it still goes
        /// through the filter, with a term that Trim has reduced to nothing. Null or empty text
        /// points ItemsSource back at listaDeResponsaveis itself.
        /// </summary>
        private void entryBuscar_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(entryBuscar.Text))
            {
                // A new List is built on each change, and the search term is normalized again for
                // every entry; listaDeResponsaveis is only read here, never modified.
                listViewResponsaveis.ItemsSource = listaDeResponsaveis.Where(x => Utils.RemoveAcentos(x.NomeCidade.Trim().ToLower()).Contains(Utils.RemoveAcentos(entryBuscar.Text.Trim().ToLower()))).ToList();
            }
            else
            {
                // Restores the master list object itself rather than a copy, so clearing the box
                // shows every entry in the original order.
                listViewResponsaveis.ItemsSource = listaDeResponsaveis;
            }
        }

        /// <summary>
        /// Clears any selection at once so a tapped row does not stay selected; the row's phone
        /// icon and phone label are what start a call. Setting SelectedItem to null raises
        /// ItemSelected again with a null item, and the early return on null keeps that second call
        /// from looping.
        /// </summary>
        private void listViewResponsaveis_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null) return;
            (sender as UseListView).SelectedItem = null;
        }
        /// <summary>
        /// Nests stackMain, which holds the explanation, the search entry and the list from top to
        /// bottom, inside an outer stack that puts a UseTitle above it. The outer stack then
        /// becomes the page content. The list view uses FillAndExpand, so it takes the remaining
        /// height below the entry.
        /// </summary>
        private void initLayout()
        {
            var stackMain = new StackLayout
            {
                Style = ThemeStyle.StackContentPadding,
                Children =
                {
                    lbExplicacao,
                    entryBuscar,
                    listViewResponsaveis
                }
            };
            var _stack = new StackLayout
            {
                Style = ThemeStyle.StackContent,
                Children =
                {
                    new UseTitle("Iluminação pública",false),
                    stackMain
                }
            };

            Content = _stack;
        }

    }
}
