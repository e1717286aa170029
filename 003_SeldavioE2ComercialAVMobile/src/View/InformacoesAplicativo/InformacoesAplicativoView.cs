/*
 * Builds an information page with a table of app version, contact and privacy cells above a
 * colored footer, with every text read from VariaveisTheme when the page is constructed. The
 * constructor first picks the title type from the flag, then calls InitComponent, which creates
 * the cells and the table that the layout then places. The contact and privacy cells get tap
 * handlers that call Utils helpers and pass any exception to UseMsgError.
 */
using System;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseContentPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTitle;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Interfaces;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Xamarin.Forms;


namespace Seldavio.E2.Comercial.AV.Mobile.View.InformacoesAplicativo
{
    /// <summary>
    /// Página de informações do aplicativo e da empresa relacionado
    /// </summary>
    public class InformacoesAplicativoView : UseContentPage
    {
        #region Componentes        

        TextCell tcVersaoApp;
        TextCell tcEnderecoContato;
        TextCell tcPrivacidade;
        TextCell tcEmailContato;
        TextCell tcTelefoneContato;
        TableView tableView;

        #endregion

        /// <summary>
        /// The base receives Personalizado, then SetTipoTitle replaces it: true gives ApelidoUC,
        /// false gives NomeCoop.
        /// </summary>
        public InformacoesAplicativoView(bool _cliente) : base(TipoTitulo.Personalizado)
        {
            if (_cliente)
            {
                SetTipoTitle(TipoTitulo.ApelidoUC);
            }
            else
            {
                SetTipoTitle(TipoTitulo.NomeCoop);
            }            
            // Must run before slContent is built, because the layout initializer reads tableView;
            // if it ran later, a null would be placed in the stack.
            InitComponent();

            // With no page padding, the nested stacks and the footer band span the full page
            // width.
            Padding = 0;

            // The outer stack fills the page. Its first child holds the title and the table. Its
            // second child is a footer kept at the end in the theme color, showing the rights
            // text, the current year with the company Apelido, and its PaginaWeb.
            StackLayout slContent = new StackLayout()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    new StackLayout
                    {
                        Style = ThemeStyle.StackContent,
                        Children = {
                            new UseTitle("Informações do aplicativo",false),
                            tableView,
                        }
                    },

                    new StackLayout
                    {
                        VerticalOptions = LayoutOptions.End,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        BackgroundColor = VariaveisTheme.CorTheme,
                        Padding = 10,
                        Spacing = 5,
                        Children =
                        {
                            new UseLabel{Text = "Todos os direitos reservados", VerticalOptions=LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand,TextColor = VariaveisTheme.CorBotaoTexto },
                            new UseLabel{Text = $"{DateTime.Now.Year} {VariaveisTheme.Empresa.Apelido}", VerticalOptions=LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand,TextColor = VariaveisTheme.CorBotaoTexto },
                            new UseLabel{Text = VariaveisTheme.Empresa.PaginaWeb, VerticalOptions=LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand,TextColor = VariaveisTheme.CorBotaoTexto }
                        }
                    }
                }
            };

            Content = slContent;
        }

        void InitComponent()
        {
            // The version cell gets no tap handler and only displays AppName and AppVersao.
            tcVersaoApp = new TextCell() { Text = $"{VariaveisTheme.AppName} versão: {VariaveisTheme.AppVersao}", TextColor = VariaveisTheme.CorLabelTexto };

            tcEmailContato = new TextCell() { Text = $"E-mail: {VariaveisTheme.Empresa.Email}", TextColor = VariaveisTheme.CorLabelTexto };
            tcEmailContato.Tapped += tcEmailContato_Tapped;

            tcTelefoneContato = new TextCell() { Text = $"Telefone: {VariaveisTheme.Empresa.TelComercial}", TextColor = VariaveisTheme.CorLabelTexto };
            tcTelefoneContato.Tapped += tcTelefoneContato_Tapped;

            tcEnderecoContato = new TextCell() { Text = $"Endereço: {VariaveisTheme.Empresa.PaginaWeb}", TextColor = VariaveisTheme.CorLabelTexto };
            tcEnderecoContato.Tapped += tcEnderecoContato_Tapped;

            tcPrivacidade = new TextCell() { Text = $"Política de privacidade do {VariaveisTheme.AppName}", TextColor = VariaveisTheme.CorLabelTexto };
            tcPrivacidade.Tapped += tcPrivacidade_Tapped;

            // Form intent with three sections: the version cell alone, the contact cells in the
            // order e-mail, phone, web page, and the privacy cell.
            tableView = new TableView()
            {
                Intent = TableIntent.Form,
                Root = new TableRoot
                {
                    new TableSection("Versão")
                    {
                        tcVersaoApp
                    },
                    new TableSection("Contato")
                    {
                        tcEmailContato,
                        tcTelefoneContato,
                        tcEnderecoContato
                    },
                    new TableSection("Privacidade")
                    {
                        tcPrivacidade
                    },
                }
            };
        }

        #region Events

        /// <summary>
        /// Each handler builds a new Utils per tap and catches any exception, so a failing action
        /// ends in UseMsgError instead of escaping the event.
        /// </summary>
        void tcEmailContato_Tapped(object sender, EventArgs e)
        {
            try
            {
                new Utils().EnviarEmail(VariaveisTheme.Empresa.Email);
            }
            catch (Exception ex)
            {
                UseMsgError(ex);
            }
        }

        void tcPrivacidade_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The PDF is looked up in the folder returned by the platform ICopyFileHelper
                // implementation. If none is registered, DependencyService.Get yields null and the
                // resulting exception is caught below.
                var filePath = System.IO.Path.Combine(DependencyService.Get<ICopyFileHelper>().GetPersonalFolder(), "PoliticaPrivacidade.pdf");
                new Utils().AbrirPDF(filePath);
            }
            catch (Exception ex)
            {
                UseMsgError(ex);
            }
        }

        void tcTelefoneContato_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The raw TelComercial value is passed, the same value shown in the cell text.
                new Utils().DiscarNumeroTelefone(VariaveisTheme.Empresa.TelComercial);
            }
            catch (Exception ex)
            {
                UseMsgError(ex);
            }
        }

        void tcEnderecoContato_Tapped(object sender, EventArgs e)
        {
            try
            {
                new Utils().AbrirURL(VariaveisTheme.Empresa.PaginaWeb);
            }
            catch (Exception ex)
            {
                UseMsgError(ex);
            }
        }
        #endregion
    }
}
