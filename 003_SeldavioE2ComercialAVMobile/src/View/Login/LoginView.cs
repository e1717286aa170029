/*
 * Builds the login page, with credential fields that change with the configured login type and an
 * optional sign-up section below them. Every entry binds to the single InfoLogin held in loginDto,
 * which is the page's BindingContext, so typed values and the avatar chosen in the popup all end
 * up on that object. When the user taps "Entrar", CommandEntrar validates loginDto, encrypts the
 * password on a clone and authenticates with that clone. It then either enters the customer area
 * or, when the page was opened to add a UC, refreshes the calling selection view and pops back.
 * Each layout links its entries through NextComponent in the order they appear on screen.
 */
using System;
using Seldavio.E2.Comercial.AV.Mobile.Controller;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseButton;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseContentPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseEntry;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseImage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLine;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Converter;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Model;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Infra;
using Seldavio.E2.Comercial.AV.Mobile.View.FAQ;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.View.Login
{
    /// <summary>
    /// Implements IPopupAvatarSelecao so AvatarSelecaoPopupView, which receives this page in
    /// Imagem_Clicked, can return the chosen avatar through SalvarModifPopup.
    /// </summary>
    public class LoginView : UseContentPage, IPopupAvatarSelecao
    {
        /// <summary>
        /// Used only in the branch of CommandEntrar that refreshes the UC list and pops back. A
        /// caller passing _addNovaUC as true should therefore also pass the view to refresh.
        /// </summary>
        private SelecaoUcView selecaoViewAddUc;
        private bool addNovaUC;
        /// <summary>
        /// The one model object behind every binding on this page. It is created with the page, so
        /// each LoginView starts with empty credentials.
        /// </summary>
        private InfoLogin loginDto = new InfoLogin();
        private UseLabel lbLinkDuvidasLogin;
        private ScrollView scrollLayoutBase;

        /// <summary>
        /// With no arguments, the page runs the normal login flow. Passing true plus a
        /// SelecaoUcView reuses the same form to register one more UC and return to that view.
        /// </summary>
        public LoginView(bool _addNovaUC = false, SelecaoUcView _selecaoViewAddUc = null)
            : base(TipoTitulo.Personalizado)
        {
            Title = "Entrar";
            Padding = 0;
            addNovaUC = _addNovaUC;
            selecaoViewAddUc = _selecaoViewAddUc;
            // The binding paths used below ("UC", "Digito", "CpfCnpj", "Senha", "Email",
            // "Apelido", "ImageSourceAvatar") all resolve against loginDto through this context.
            BindingContext = loginDto;

            // Starting avatar value shown before the user picks one. SalvarModifPopup overwrites
            // it later.
            loginDto.Avatar = "ImgAvatarResidencia";

            lbLinkDuvidasLogin = new UseLabel
            {
                Text = "Dúvidas em relação ao login",
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(UseLabel)),
                TextColor = VariaveisTheme.CorTheme,
                FontAttributes = FontAttributes.Italic,
                HorizontalOptions = LayoutOptions.Start
            };
            // The label acts as a link. Tapping it opens the FAQ page through
            // LbLinkDuvidasLogin_Clicked.
            lbLinkDuvidasLogin.Clicked += LbLinkDuvidasLogin_Clicked;


            // The layout stacks a login block (heading, fields from GetLayoutForLogin, the Entrar
            // button and the FAQ link) above the block from GetLayoutForCadastro. That lower block
            // is an empty StackLayout when sign-up is not allowed.
            scrollLayoutBase = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Content = new StackLayout()
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Vertical,
                    Spacing = 15,
                    Padding = new Thickness(10, 10, 25, 10),
                    Children =
                    {
                        new StackLayout()
                        {
                            VerticalOptions = LayoutOptions.Start,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Padding = 10,
                            Spacing = 0,
                            Children =
                            {
                                new StackLayout()
                                {
                                    VerticalOptions = LayoutOptions.Start,
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    Padding = new Thickness(0, 0, 0, 10),
                                    Spacing = 0,
                                    Children =
                                    {
                                        new UseLabel()
                                        {
                                            Text = "Já sou cadastrado",
                                            FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                                            TextColor = VariaveisTheme.CorLabelTitle,
                                        },
                                        new UseLabel()
                                        {
                                            Text = "Informe os dados de acesso na Agência Virtual."
                                        }
                                    }
                                },

                                GetLayoutForLogin(),
                                new UseButton()
                                {
                                    Text = "Entrar",
                                    Command = new Command(() => CommandEntrar())
                                },
                                new StackLayout()
                                {
                                    VerticalOptions = LayoutOptions.Start,
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    Padding = new Thickness(0, 20, 0, 0),
                                    Spacing = 0,
                                    Children =
                                    {
                                        lbLinkDuvidasLogin
                                    }
                                }
                            }
                        },
                        GetLayoutForCadastro()
                    }
                }
            };

            // After the content is set, the toolbar is emptied. This happens on the app's main
            // page when App.MainPageView exists, otherwise on this page's own ToolbarItems.
            Content = scrollLayoutBase;

            /* Removendo os itens da toolbar */
            if (App.MainPageView != null)
                App.currentApp.MainPage.ToolbarItems.Clear();
            else
                this.ToolbarItems.Clear();
        }

        /// <summary>
        /// An async void event handler, so the push is awaited only inside the handler and nothing
        /// outside waits for it.
        /// </summary>
        private async void LbLinkDuvidasLogin_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new FAQView());
        }

        /// <summary>
        /// Picks one field layout per TipoLogin value. Each builder returns a fresh StackLayout
        /// with new entries, so the controls are never shared between layouts.
        /// </summary>
        private StackLayout GetLayoutForLogin()
        {
            // The login type comes from the global authorization settings, read once while the
            // constructor runs. Changing it later does not rebuild this page.
            TipoLogin tipoLogin = VariaveisAmbiente.Authorization.TipoLogin;
            switch (tipoLogin)
            {
                case TipoLogin.UCDigitoeSenha:
                    return GetLayoutLoginUCDigitoeSenha();

                case TipoLogin.UCDigitoeCPFCNPJ:
                    return GetLayoutLoginUCDigitoeCPFCNPJ();

                case TipoLogin.UC:
                    return GetLayoutLoginUC();

                case TipoLogin.UCeDigito:
                    return GetLayoutLoginUCeDigito();

                case TipoLogin.UCeSenha:
                    return GetLayoutLoginUCeSenha();

                case TipoLogin.UCeCPFCNPJ:
                    return GetLayoutLoginUCeCPFCNPJ();

                case TipoLogin.EmailESenha:
                    return GetLayoutLoginEmailESenha();
            }

            // Any TipoLogin value without a case above reaches this throw, and the exception
            // propagates out of the LoginView constructor.
            throw new Exception("Tipo de login não reconhecido");
        }

        /// <summary>
        /// UC entry with a numeric keyboard, digits only and up to 9 characters. Its text goes
        /// through IntNullableConverter on the way to and from the UC property.
        /// </summary>
        private UseEntry GetEntryForUC()
        {
            UseEntry entryUc = new UseEntry()
            {
                Placeholder = "UC",
                Keyboard = Keyboard.Numeric,
                TipoCampo = TipoCampo.DefaultApenasNumero,
                MaxLength = 9
            };

            entryUc.SetBinding(Entry.TextProperty, "UC", converter: new IntNullableConverter());

            return entryUc;
        }

        /// <summary>
        /// Single-character digit field, fixed at 100 wide and left-aligned, converted the same way
        /// as the UC field.
        /// </summary>
        private UseEntry GetEntryForDigito()
        {
            UseEntry entryDigito = new UseEntry()
            {
                Placeholder = "Dígito",
                Keyboard = Keyboard.Numeric,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 100,
                TipoCampo = TipoCampo.DefaultApenasNumero,
                MaxLength = 1
            };

            entryDigito.SetBinding(Entry.TextProperty, "Digito", converter: new IntNullableConverter());

            return entryDigito;
        }

        /// <summary>
        /// A maximum of 14 characters fits a CNPJ written as 14 digits without punctuation; an
        /// 11-digit CPF also fits. Unlike the UC and Digito fields, it binds with no converter.
        /// </summary>
        private UseEntry GetEntryForCpfCnpj()
        {
            UseEntry entryCpfCnpj = new UseEntry()
            {
                Placeholder = "CPF/CNPJ",
                TipoCampo = TipoCampo.DefaultApenasNumero,
                MaxLength = 14
            };

            entryCpfCnpj.SetBinding(Entry.TextProperty, "CpfCnpj");

            return entryCpfCnpj;
        }

        /// <summary>
        /// Masked password input. The typed text is stored as-is on loginDto.Senha; encryption
        /// happens only in CommandEntrar.
        /// </summary>
        private UseEntry GetEntryForSenha()
        {
            UseEntry entrySenha = new UseEntry()
            {
                Placeholder = "Senha",
                IsPassword = true
            };

            entrySenha.SetBinding(Entry.TextProperty, "Senha");

            return entrySenha;
        }

        private UseEntry GetEntryForEmail()
        {
            UseEntry entryEmail = new UseEntry()
            {
                Placeholder = "E-mail",
                TipoCampo = TipoCampo.Email
            };

            entryEmail.SetBinding(Entry.TextProperty, "Email");

            return entryEmail;
        }

        /// <summary>
        /// Tappable 50x50 avatar image. Its source binds to ImageSourceAvatar, and a tap opens the
        /// avatar selection popup.
        /// </summary>
        private UseImage GetImageForAvatar()
        {
            UseImage imageAvatar = new UseImage(true)
            {
                Aspect = Aspect.AspectFill,
                WidthRequest = 50,
                HeightRequest = 50
            };

            imageAvatar.SetBinding(Image.SourceProperty, "ImageSourceAvatar");
            imageAvatar.Clicked += Imagem_Clicked;

            return imageAvatar;
        }

        /// <summary>
        /// Nickname field, limited to 20 characters.
        /// </summary>
        private UseEntry GetEntryForApelido()
        {
            UseEntry entryApelido = new UseEntry()
            {
                Placeholder = "Apelido",
                MaxLength = 20
            };

            entryApelido.SetBinding(Entry.TextProperty, "Apelido");

            return entryApelido;
        }

        /// <summary>
        /// Adds the nickname entry and the avatar picker under the credential fields. It also links
        /// the caller's last credential entry (ultimoEntry) to the nickname entry, so the
        /// NextComponent chain continues into this section.
        /// </summary>
        private StackLayout GetLayoutAvatarEApelido(UseEntry ultimoEntry)
        {
            UseEntry entryApelido = GetEntryForApelido();

            StackLayout stackLayout = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = 0,
                Children =
                {
                    entryApelido,
                    new StackLayout()
                    {
                        Orientation = StackOrientation.Horizontal,
                        VerticalOptions = LayoutOptions.Start,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Padding = 0,
                        Spacing = 25,
                        Children =
                        {
                            new UseLabel()
                            {
                                Text = "Selecione o avatar"
                            },
                            GetImageForAvatar()
                        }
                    }
                }
            };

            // Without this link, the chain built by each caller would end at its last credential
            // field and never reach the nickname entry.
            ultimoEntry.NextComponent = entryApelido;

            return stackLayout;
        }

        /// <summary>
        /// Field order is UC, digit, password, then nickname and avatar; the chain runs UC → digit
        /// → password → nickname.
        /// </summary>
        private StackLayout GetLayoutLoginUCDigitoeSenha()
        {
            UseEntry entryUC = GetEntryForUC();
            UseEntry entryDigito = GetEntryForDigito();
            UseEntry entrySenha = GetEntryForSenha();


            StackLayout stackLayout = new StackLayout()
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 10,
                Children =
                {
                    entryUC,
                    entryDigito,
                    entrySenha,
                    GetLayoutAvatarEApelido(entrySenha)
                }
            };

            // These links complete the chain whose final step, password → nickname, was already
            // set inside GetLayoutAvatarEApelido.
            entryUC.NextComponent = entryDigito;
            entryDigito.NextComponent = entrySenha;

            return stackLayout;
        }

        /// <summary>
        /// Same shape as the password variant, with the CPF/CNPJ field in third place and linked to
        /// the nickname entry.
        /// </summary>
        private StackLayout GetLayoutLoginUCDigitoeCPFCNPJ()
        {
            UseEntry entryUC = GetEntryForUC();
            UseEntry entryDigito = GetEntryForDigito();
            UseEntry entryCpfCnpj = GetEntryForCpfCnpj();


            StackLayout stackLayout = new StackLayout()
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 10,
                Children =
                {
                    entryUC,
                    entryDigito,
                    entryCpfCnpj,
                    GetLayoutAvatarEApelido(entryCpfCnpj)
                }
            };

            entryUC.NextComponent = entryDigito;
            entryDigito.NextComponent = entryCpfCnpj;

            return stackLayout;
        }

        /// <summary>
        /// The UC entry is the only credential field, so it links directly to the nickname entry.
        /// </summary>
        private StackLayout GetLayoutLoginUC()
        {
            UseEntry entryUC = GetEntryForUC();

            StackLayout stackLayout = new StackLayout()
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 10,
                Children =
                {
                    entryUC,
                    GetLayoutAvatarEApelido(entryUC)
                }
            };

            return stackLayout;
        }

        /// <summary>
        /// The chain runs UC → digit → nickname.
        /// </summary>
        private StackLayout GetLayoutLoginUCeDigito()
        {
            UseEntry entryUC = GetEntryForUC();
            UseEntry entryDigito = GetEntryForDigito();

            StackLayout stackLayout = new StackLayout()
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 10,
                Children =
                {
                    entryUC,
                    entryDigito,
                    GetLayoutAvatarEApelido(entryDigito)
                }
            };

            entryUC.NextComponent = entryDigito;

            return stackLayout;
        }

        /// <summary>
        /// The chain runs UC → password → nickname.
        /// </summary>
        private StackLayout GetLayoutLoginUCeSenha()
        {
            UseEntry entryUC = GetEntryForUC();
            UseEntry entrySenha = GetEntryForSenha();

            StackLayout stackLayout = new StackLayout()
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 10,
                Children =
                {
                    entryUC,
                    entrySenha,
                    GetLayoutAvatarEApelido(entrySenha)
                }
            };

            entryUC.NextComponent = entrySenha;

            return stackLayout;
        }

        /// <summary>
        /// The chain runs UC → CPF/CNPJ → nickname.
        /// </summary>
        private StackLayout GetLayoutLoginUCeCPFCNPJ()
        {
            UseEntry entryUC = GetEntryForUC();
            UseEntry entryCpfCnpj = GetEntryForCpfCnpj();

            StackLayout stackLayout = new StackLayout()
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 10,
                Children =
                {
                    entryUC,
                    entryCpfCnpj,
                    GetLayoutAvatarEApelido(entryCpfCnpj)
                }
            };

            entryUC.NextComponent = entryCpfCnpj;

            return stackLayout;
        }

        /// <summary>
        /// This is the only layout without the nickname and avatar section. The chain ends at the
        /// password entry.
        /// </summary>
        private StackLayout GetLayoutLoginEmailESenha()
        {
            UseEntry entryEmail = GetEntryForEmail();
            UseEntry entrySenha = GetEntryForSenha();

            StackLayout stackLayout = new StackLayout()
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 10,
                Children =
                {
                    entryEmail,
                    entrySenha
                }
            };

            entryEmail.NextComponent = entrySenha;

            return stackLayout;
        }

        /// <summary>
        /// Starts as an empty StackLayout and returns it unchanged when the controller denies UC
        /// sign-up. The outer layout therefore always receives a child, just an empty one in that
        /// case.
        /// </summary>
        private StackLayout GetLayoutForCadastro()
        {
            StackLayout fichaCadastro = new StackLayout();

            AutenticacaoController autenticacaoController = new AutenticacaoController();
            if (autenticacaoController.PermiteCadastrarUCAgencia() == false) return fichaCadastro;

            fichaCadastro = new StackLayout()
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = 10,
                Spacing = 10,
                Children =
                {
                    new UseLine(),
                    new UseLabel()
                    {
                        Text = "Não sou cadastrado",
                        FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                        TextColor = VariaveisTheme.CorLabelTitle
                    },
                    new UseLabel()
                    {
                        Text = "Para fazer o cadastro é necessário ter em mãos sua conta de energia."
                    },

                    new StackLayout()
                    {
                        VerticalOptions = LayoutOptions.Start,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Padding = new Thickness(0, 10),
                        Children =
                        {
                            new UseButton()
                            {
                                // Runs CommandQueroCadastrar, which opens the sign-up page.
                                Text = "Quero me cadastrar",
                                Command = new Command(() => CommandQueroCadastrar())
                            }
                        }
                    }
                }
            };

            return fichaCadastro;
        }

        /// <summary>
        /// Runs the whole sign-in sequence behind the Entrar button. As an async void command, any
        /// exception from validation, encryption, authentication or navigation is handled by the
        /// catch below, not by the caller.
        /// </summary>
        private async void CommandEntrar()
        {
            try
            {
                // The loading indicator shown here is hidden on every path below: before
                // navigating on success, after popping in the add-UC branch, or in the catch.
                AlertUtils.ShowLoading("Validando...");

                AutenticacaoController autenticacaoController = new AutenticacaoController();
                // Its result is not checked, so only an exception thrown from here stops the
                // sequence before authentication.
                autenticacaoController.ValidaInformacoesLogin(loginDto);

                // Encryption is applied to the object returned by Clone, not to loginDto. The
                // password entry bound to loginDto.Senha is left untouched by the next line.
                InfoLogin infoLoginParaEnviarAPI = (InfoLogin)loginDto.Clone();
                infoLoginParaEnviarAPI.Senha = CriptografiaE2.Criptografar(infoLoginParaEnviarAPI.Senha);

                // The clone with the encrypted password is what the controller authenticates. The
                // returned InserirLoginUcDtoModel supplies the UC code used below.
                InserirLoginUcDtoModel infoUC = await autenticacaoController.ExecutaAutenticacao(infoLoginParaEnviarAPI);
                // This is the normal login path: the page was not opened to add a UC and
                // authentication returned data. Every other outcome, including a null result with
                // addNovaUC false, takes the else branch.
                if (addNovaUC == false && infoUC != null)
                {
                    // Called with false right after a successful authentication, before leaving
                    // this page.
                    autenticacaoController.ExigeFazerLogin(false);
                    // The loading indicator is hidden before navigation so it does not stay on top
                    // of the next screen.
                    AlertUtils.HideLoading();

                    // E-mail logins go to SelecaoUcView so the user can choose a UC. Every other
                    // login type opens the customer menu and selects the UC code returned by
                    // authentication.
                    if (VariaveisAmbiente.Authorization.TipoLogin == TipoLogin.EmailESenha)
                    {
                        await Navigation.PushAsync(new SelecaoUcView(true));
                    }
                    else
                    {
                        App.currentApp.ShowEhClienteMenuPage();
                        App.MainPageView.SelecionarUC(infoUC.Login.CodigoUc, true);
                    }
                }
                else
                {
                    // In this branch the caller's UC list is refreshed first, then this page is
                    // popped. The loading indicator is hidden only after the pop finishes.
                    selecaoViewAddUc.AtualizaListaUc();
                    await Navigation.PopAsync();
                    AlertUtils.HideLoading();
                }
            }
            catch (Exception ex)
            {
                AlertUtils.HideLoading();
                // Hiding the loading indicator first means the error from UseMsgError is never
                // left behind the indicator.
                UseMsgError(ex);
            }
        }

        /// <summary>
        /// Pushes the sign-up page onto this page's navigation stack, leaving the login page below
        /// it.
        /// </summary>
        private async void CommandQueroCadastrar()
        {
            await Navigation.PushAsync(new QueroMeCadastrarView());
        }

        /// <summary>
        /// The popup's callback for the chosen avatar. A null argument means nothing was chosen and
        /// leaves the current avatar as it is.
        /// </summary>
        public void SalvarModifPopup(object obj)
        {
            if (obj == null)
                return;

            // The cast assumes the popup sends a string. Any other type throws
            // InvalidCastException here.
            string avatar = (string)obj;
            loginDto.Avatar = avatar;
        }

        /// <summary>
        /// Passes this page as the IPopupAvatarSelecao so the popup can call SalvarModifPopup. The
        /// PushPopupAsync task is not awaited, so the handler returns right away.
        /// </summary>
        private void Imagem_Clicked(object sender, EventArgs e)
        {
            AvatarSelecaoPopupView popupEditar = new AvatarSelecaoPopupView(this);
            Navigation.PushPopupAsync(popupEditar, true);
        }
    }
}
