/*
 * Builds a fixed, scrollable page of five frequently asked questions, each a bold title and answer
 * text, separated by lines under a page title. The whole visual tree is assembled in the
 * constructor and only assigned to Content at the end. The one interactive element is an example
 * image inside the second answer. Tapping it pushes a UseImageViewer page showing the same image
 * source.
 */
using System;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseContentPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseImage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseImageViewer;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLine;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTitle;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.View.FAQ
{
    public class FAQView : UseContentPage
    {
        /// <summary>
        /// Kept as a field rather than a local because the click handler, which runs after
        /// construction, reads its Source to open the viewer.
        /// </summary>
        UseImage imgFaturaExemplo;
        public FAQView()
            : base(TipoTitulo.NomeCoop)
        {

            // Created before the layout so its Clicked handler is wired once. It is inserted into
            // the second question's stack further down. AspectFill with FillAndExpand makes it
            // span the full width, cropping rather than letterboxing if the proportions differ.
            imgFaturaExemplo = new UseImage(true)
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Aspect = Aspect.AspectFill,
                Source = "ImgFAQFaturaUC"
            };
            // Subscribing here means the handler fires for the page's whole lifetime. Nothing
            // unsubscribes, since the image and page share that lifetime.
            imgFaturaExemplo.Clicked += imgFaturaExemplo_Clicked;

            // Zero page padding lets the scroll view reach the screen edges. Inner spacing comes
            // from the 10.0 padding on each question block instead.
            Padding = 0.0;

            // The five blocks together can be taller than the screen, so everything scrolls as one
            // unit.
            var scrollView = new ScrollView();


            // The order of the Add calls below is the on-screen order: title, then question blocks
            // alternating with separator lines.
            var stackPrincipal = new StackLayout()
            {
                Style = ThemeStyle.StackContent,
                Spacing = 10.0
            };

            stackPrincipal.Children.Add(new UseTitle("Perguntas frequentes", false));

            #region Q1

            // Each question uses two nested stacks: an outer padded content stack and an inner
            // top-aligned stack that fills the width. The pattern is repeated verbatim for all
            // five questions, so a style change to one block must be copied to the others.
            var stackContentQ1 = new StackLayout()
            {
                Style = ThemeStyle.StackContent,
                Padding = 10.0,
                Spacing = 10.0
            };

            var stackQ1 = new StackLayout()
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // Question titles take the theme title style, then override colour with the theme
            // colour and size with the platform's Medium named size, so the explicit values win
            // over the style's.
            stackQ1.Children.Add(new UseLabel()
            {
                Style = ThemeStyle.lbTitle,
                TextColor = VariaveisTheme.CorTheme,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(UseLabel)),
                Text = "O que significa UC?"
            });
            stackQ1.Children.Add(new UseLabel()
            {
                Style = ThemeStyle.lbPadrao,
                Text = "UC é abreviação para Unidade Consumidora. Cada residência ou empresa tem um código único de identificação do cliente."
            });

            stackContentQ1.Children.Add(stackQ1);

            stackPrincipal.Children.Add(stackContentQ1);

            #endregion

            // Separators go only between blocks, not after the last one: five blocks get four
            // lines.
            stackPrincipal.Children.Add(new UseLine());

            #region Q2

            var stackContentQ2 = new StackLayout()
            {
                Style = ThemeStyle.StackContent,
                Padding = 10.0,
                Spacing = 10.0
            };

            var stackQ2 = new StackLayout()
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            stackQ2.Children.Add(new UseLabel()
            {
                Style = ThemeStyle.lbTitle,
                TextColor = VariaveisTheme.CorTheme,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(UseLabel)),
                Text = "Onde encontro o número da UC?"
            });
            stackQ2.Children.Add(new UseLabel()
            {
                Style = ThemeStyle.lbPadrao,
                Text = "O número da UC é impresso na sua conta de energia.\nO número da UC contém um dígito. Este dígito deverá ser informado para acessar a sua conta.\n\nVeja na imagem como encontrar este número na sua fatura."
            });
            // The image comes after the answer text, which tells the reader to look at the picture
            // below it.
            stackQ2.Children.Add(imgFaturaExemplo);

            stackContentQ2.Children.Add(stackQ2);

            stackPrincipal.Children.Add(stackContentQ2);

            #endregion

            stackPrincipal.Children.Add(new UseLine());

            #region Q3

            var stackContentQ3 = new StackLayout()
            {
                Style = ThemeStyle.StackContent,
                Padding = 10.0,
                Spacing = 10.0
            };

            var stackQ3 = new StackLayout()
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            stackQ3.Children.Add(new UseLabel()
            {
                Style = ThemeStyle.lbTitle,
                TextColor = VariaveisTheme.CorTheme,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(UseLabel)),
                Text = "Tenho duas casas em meu nome. Como faço para acessar as informações?"
            });
            stackQ3.Children.Add(new UseLabel()
            {
                Style = ThemeStyle.lbPadrao,
                Text = "Se você tem mais de uma casa, então você tem mais de um número de UC. Neste caso, você deverá acessar uma UC de cada vez."
            });

            stackContentQ3.Children.Add(stackQ3);

            stackPrincipal.Children.Add(stackContentQ3);

            #endregion

            stackPrincipal.Children.Add(new UseLine());

            #region Q4

            var stackContentQ4 = new StackLayout()
            {
                Style = ThemeStyle.StackContent,
                Padding = 10.0,
                Spacing = 10.0
            };

            var stackQ4 = new StackLayout()
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            stackQ4.Children.Add(new UseLabel()
            {
                Style = ThemeStyle.lbTitle,
                TextColor = VariaveisTheme.CorTheme,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(UseLabel)),
                Text = "Como faço para me cadastrar e acessar a Agência Virtual?"
            });
            stackQ4.Children.Add(new UseLabel()
            {
                Style = ThemeStyle.lbPadrao,
                Text = "O cadastro é necessário somente na primeira vez que você for acessar. " +
                        "Para isso, é necessário informar os dados da sua Unidade Consumidora e registrar uma senha. " +
                        "Os seus dados serão validados e sua senha liberada para acesso. Na próxima vez, basta informar seu número da UC e senha para acessar."
            });

            stackContentQ4.Children.Add(stackQ4);

            stackPrincipal.Children.Add(stackContentQ4);

            #endregion

            stackPrincipal.Children.Add(new UseLine());

            #region Q5

            var stackContentQ5 = new StackLayout()
            {
                Style = ThemeStyle.StackContent,
                Padding = 10.0,
                Spacing = 10.0
            };

            var stackQ5 = new StackLayout()
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            stackQ5.Children.Add(new UseLabel()
            {
                Style = ThemeStyle.lbTitle,
                TextColor = VariaveisTheme.CorTheme,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(UseLabel)),
                Text = "Sou cadastrado e esqueci minha senha. Como faço para acessar?"
            });
            stackQ5.Children.Add(new UseLabel()
            {
                Style = ThemeStyle.lbPadrao,
                Text = "Você deverá resgatar sua senha através da opção Esqueci minha senha.\n" +
                        "Para isso, os seus dados serão validados e uma nova senha enviada por e-mail."
            });

            stackContentQ5.Children.Add(stackQ5);

            stackPrincipal.Children.Add(stackContentQ5);

            #endregion

            // Content is assigned only after the full tree is built, so the page gets the finished
            // layout in one assignment.
            scrollView.Content = stackPrincipal;
            Content = scrollView;
        }

        /// <summary>
        /// async void is required by the event handler signature. An exception from PushAsync is
        /// not caught here. PushAsync needs the page to be hosted in a navigation stack.
        /// </summary>
        async void imgFaturaExemplo_Clicked(object sender, EventArgs e)
        {
            // Passing the same Source object means the viewer always shows exactly what the
            // thumbnail shows. Changing the image's source in one place updates both.
            await Navigation.PushAsync(new UseImageViewer(imgFaturaExemplo.Source));
        }
    }
}
