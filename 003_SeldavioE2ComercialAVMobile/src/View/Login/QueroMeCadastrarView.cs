/*
 * Builds a self-registration page entirely in code, with a DadosCadastroDTO as the single binding
 * source for every input. The constructor fills the DTO with defaults and then lays out a
 * two-column grid of labelled fields. The current TipoLogin decides which fields appear: UC-based
 * logins add UC (and check digit) rows at the top, and every type other than EmailESenha adds
 * nickname and avatar rows at the bottom. The button sends the DTO to LoginController on a worker
 * thread, then returns to the UI thread. There it either authenticates and opens the client menu,
 * or shows an e-mail confirmation message and pops the page.
 */
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Seldavio.E2.Comercial.AV.Mobile.Controller;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseButton;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseContentPage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseDatePicker;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseEntry;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseImage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseListView;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UsePicker;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Converter;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Model;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Infra;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.View.Login
{
    /// <summary>
    /// Passes itself to AvatarSelecaoPopupView, and SalvarModifPopup is where a chosen avatar name
    /// is written back into the DTO.
    /// </summary>
    public class QueroMeCadastrarView : UseContentPage, IPopupAvatarSelecao
    {
        /// <summary>
        /// The same instance is the page's BindingContext and the object sent to EfetuaCadastro, so
        /// whatever the bound controls wrote is what gets registered.
        /// </summary>
        private DadosCadastroDTO dadosCadastroDTO;
        private Grid gridDadosCadastro;
        private UseEntry entryNome;
        private UseEntry entryEmail;
        private UseEntry entryConfEmail;
        private UseEntry entryCPFCNPJ;
        private UseEntry entrySenha;
        private UseEntry entryConfSenha;
        /// <summary>
        /// Stays null when the login type is EmailESenha, which entryUc_Unfocused checks before
        /// touching it.
        /// </summary>
        private UseEntry entryApelido;
        private UsePicker pickerTpPessoa;
        private UseDatePicker datePickerDataCadastro;
        private UseLabel labelCNPJCPF;
        private UseLabel labelDataCadastro;
        /// <summary>
        /// Created only together with entryApelido, so it is also null for EmailESenha.
        /// </summary>
        private UseImage imgAvatar;
        private UseButton btnGravar;
        private UseListView listViewAvatares;

        public QueroMeCadastrarView() : base(TipoTitulo.NomeCoop)
        {
            dadosCadastroDTO = new DadosCadastroDTO();
            // 1 matches the Id of "Física" in TipoPessoa.GetTipos, the entry the picker starts on
            // at index 0.
            dadosCadastroDTO.TipoPessoa = 1;
            dadosCadastroDTO.Avatar = "ImgAvatarResidencia";
            // Date only, so the time part is midnight of the current day.
            dadosCadastroDTO.Data = DateTime.Now.Date;

            // Set before InitComponent creates the controls, which pick up this context once the
            // grid becomes the page content.
            BindingContext = dadosCadastroDTO;

            InitComponent();

            // The page itself has no padding; the scroll view below supplies the 10-unit margin so
            // the scrollbar reaches the screen edge.
            Padding = 0;

            var scrollView = new ScrollView
            {
                Padding = 10,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Content = gridDadosCadastro
            };

            Content = scrollView;
        }

        private void InitComponent()
        {
            var tipoLogin = VariaveisAmbiente.Authorization.TipoLogin;
            UseEntry entryUc = null;
            UseEntry entryDigito = null;
            int indLinha = 0;

            // Column 0 holds labels and column 1 the inputs, at a 1:3 width ratio; every row is
            // auto-sized to its content.
            gridDadosCadastro = new Grid
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = Device.RuntimePlatform == Device.Android ? 5 : 0,
                Padding = 0,
                RowDefinitions =
                {
                    new RowDefinition{ Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition{ Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition{ Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition{ Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition{ Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition{ Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition{ Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition{ Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition{ Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition{ Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition{ Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition{ Height = new GridLength(1, GridUnitType.Auto) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition{ Width = new GridLength(3, GridUnitType.Star) }
                }
            };

            // indLinha is the row index. Row 0 is the UC field, or row 1 the check digit,
            // only for UC-based login types, so every later field shifts down by one or two rows.
            if (tipoLogin == TipoLogin.UCeSenha)
            {
                // For UCeSenha only the UC row is added, so Nome lands on row 1 instead of row 0.
                entryUc = GetEntryForUC();

                gridDadosCadastro.Children.Add(new UseLabel { Text = "UC" }, 0, indLinha);
                gridDadosCadastro.Children.Add(entryUc, 1, indLinha);
                indLinha++;
            }
            else if (tipoLogin == TipoLogin.UCDigitoeSenha)
            {
                entryUc = GetEntryForUC();

                gridDadosCadastro.Children.Add(new UseLabel { Text = "UC" }, 0, indLinha);
                gridDadosCadastro.Children.Add(entryUc, 1, indLinha);
                indLinha++;

                // For UCDigitoeSenha, UC sits on row 0 and the digit on row 1, so Nome starts on
                // row 2.
                entryDigito = GetEntryForDigito();

                gridDadosCadastro.Children.Add(new UseLabel { Text = "Dígito" }, 0, indLinha);
                gridDadosCadastro.Children.Add(entryDigito, 1, indLinha);
                indLinha++;
            }

            entryNome = new UseEntry()
            {
                VerticalOptions = LayoutOptions.Center,
                MaxLength = 60
            };
            entryNome.SetBinding(Entry.TextProperty, "Nome");

            gridDadosCadastro.Children.Add(new UseLabel { Text = "Nome" }, 0, indLinha);
            gridDadosCadastro.Children.Add(entryNome, 1, indLinha);
            indLinha++;

            entryEmail = new UseEntry()
            {
                VerticalOptions = LayoutOptions.Center,
                TipoCampo = TipoCampo.Email,
            };
            entryEmail.SetBinding(Entry.TextProperty, "Email");

            gridDadosCadastro.Children.Add(new UseLabel { Text = "E-mail" }, 0, indLinha);
            gridDadosCadastro.Children.Add(entryEmail, 1, indLinha);
            indLinha++;

            entryConfEmail = new UseEntry()
            {
                VerticalOptions = LayoutOptions.Center,
                TipoCampo = TipoCampo.Email,
            };
            entryConfEmail.SetBinding(Entry.TextProperty, "ConfEmail");

            gridDadosCadastro.Children.Add(new UseLabel { Text = "Confirmar e-mail" }, 0, indLinha);
            gridDadosCadastro.Children.Add(entryConfEmail, 1, indLinha);
            indLinha++;

            // Items are TipoPessoa objects; index 0 is Física and index 1 is Jurídica.
            pickerTpPessoa = new UsePicker()
            {
                VerticalOptions = LayoutOptions.Center,
                ItemsSource = TipoPessoa.GetTipos(),
                SelectedIndex = 0
            };
            pickerTpPessoa.SetBinding(UsePicker.ValueProperty, "TipoPessoa");
            // Subscribed after SelectedIndex was already set in the initializer, so that first
            // selection raises no event; the explicit call further down covers the initial state.
            pickerTpPessoa.SelectedIndexChanged += pickerTpPessoa_SelectedIndexChanged;

            gridDadosCadastro.Children.Add(new UseLabel { Text = "Tipo de pessoa" }, 0, indLinha);
            gridDadosCadastro.Children.Add(pickerTpPessoa, 1, indLinha);
            indLinha++;

            // Starts at 11, the CPF length, matching the default Física selection; the picker
            // handler switches it to 14 for a CNPJ.
            entryCPFCNPJ = new UseEntry()
            {
                VerticalOptions = LayoutOptions.Center,
                Keyboard = Keyboard.Numeric,
                MaxLength = 11,
                TipoCampo = TipoCampo.DefaultApenasNumero
            };
            entryCPFCNPJ.SetBinding(Entry.TextProperty, "Cnpj");

            labelCNPJCPF = new UseLabel { Text = "CPF" };

            gridDadosCadastro.Children.Add(labelCNPJCPF, 0, indLinha);
            gridDadosCadastro.Children.Add(entryCPFCNPJ, 1, indLinha);
            indLinha++;

            datePickerDataCadastro = new UseDatePicker()
            {
                VerticalOptions = LayoutOptions.Center,
            };
            datePickerDataCadastro.SetBinding(DatePicker.DateProperty, "Data");

            labelDataCadastro = new UseLabel { Text = "Data de cadastro" };

            gridDadosCadastro.Children.Add(labelDataCadastro, 0, indLinha);
            gridDadosCadastro.Children.Add(datePickerDataCadastro, 1, indLinha);
            indLinha++;

            entrySenha = new UseEntry()
            {
                VerticalOptions = LayoutOptions.Center,
                IsPassword = true
            };
            entrySenha.SetBinding(Entry.TextProperty, "Senha");

            gridDadosCadastro.Children.Add(new UseLabel { Text = "Senha" }, 0, indLinha);
            gridDadosCadastro.Children.Add(entrySenha, 1, indLinha);
            indLinha++;

            entryConfSenha = new UseEntry()
            {
                VerticalOptions = LayoutOptions.Center,
                IsPassword = true
            };

            entryConfSenha.SetBinding(Entry.TextProperty, "ConfSenha");

            gridDadosCadastro.Children.Add(new UseLabel { Text = "Confirmar senha" }, 0, indLinha);
            gridDadosCadastro.Children.Add(entryConfSenha, 1, indLinha);
            indLinha++;

            // Must run after entryCPFCNPJ, labelCNPJCPF and labelDataCadastro exist, since the
            // handler dereferences all three. With index 0 it replaces the initial "Data de
            // cadastro" text with "Data de nascimento".
            pickerTpPessoa_SelectedIndexChanged(null, EventArgs.Empty);


            // Builds the "next field" chain in layout order: UC, then Digito when present, then
            // Nome, and so on down to ConfSenha.
            if (entryUc != null)
            {
                if (entryDigito != null)
                {
                    entryUc.NextComponent = entryDigito;
                    entryDigito.NextComponent = entryNome;
                }
                else
                {
                    entryUc.NextComponent = entryNome;
                }
            }

            entryNome.NextComponent = entryEmail;
            entryEmail.NextComponent = entryConfEmail;
            entryConfEmail.NextComponent = entryCPFCNPJ;
            entryCPFCNPJ.NextComponent = entrySenha;
            entrySenha.NextComponent = entryConfSenha;

            // Nickname and avatar rows are added only for UC-based logins, after the password
            // rows, so indLinha continues from wherever the shared fields ended.
            if (tipoLogin != TipoLogin.EmailESenha)
            {
                entryApelido = new UseEntry()
                {
                    VerticalOptions = LayoutOptions.Center,
                    MaxLength = 20,
                };

                entryApelido.SetBinding(Entry.TextProperty, "Apelido");

                gridDadosCadastro.Children.Add(new UseLabel { Text = "Apelido" }, 0, indLinha);
                gridDadosCadastro.Children.Add(entryApelido, 1, indLinha);
                indLinha++;

                imgAvatar = new UseImage(true)
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    Aspect = Aspect.AspectFill,
                    WidthRequest = 50,
                    HeightRequest = 50
                };
                imgAvatar.SetBinding(UseImage.SourceProperty, "ImageSourceAvatar");
                imgAvatar.Clicked += imgAvatar_Clicked;

                gridDadosCadastro.Children.Add(new UseLabel { Text = "Avatar" }, 0, indLinha);
                gridDadosCadastro.Children.Add(imgAvatar, 1, indLinha);
                indLinha++;

                // Without this the chain ends at ConfSenha; here it continues into the nickname
                // field.
                entryConfSenha.NextComponent = entryApelido;
            }

            // The command calls the async void CommandCadastrar and returns at once; all errors
            // are caught inside that method, not by the command.
            btnGravar = new UseButton()
            {
                Text = "Efetuar cadastro",
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Command = new Command(() => CommandCadastrar())
            };

            // The button takes the row after the last field, in the input column, aligned to the
            // right.
            gridDadosCadastro.Children.Add(btnGravar, 1, indLinha);
        }

        /// <summary>
        /// Each tap creates a new popup and pushes it without awaiting; the popup gets this page so
        /// it can hand back a selection.
        /// </summary>
        private void imgAvatar_Clicked(object sender, EventArgs e)
        {
            var popupListaAvatar = new AvatarSelecaoPopupView(this);
            Navigation.PushPopupAsync(popupListaAvatar);
        }

        /// <summary>
        /// The sender is not used, which allows the call with null from InitComponent. Index 0
        /// gives CPF, an 11-digit limit and "Data de nascimento"; any other index gives CNPJ, a
        /// 14-digit limit and "Data de cadastro".
        /// </summary>
        private void pickerTpPessoa_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (pickerTpPessoa.SelectedIndex == 0)
            {
                entryCPFCNPJ.MaxLength = 11;
                labelCNPJCPF.Text = "CPF";
                labelDataCadastro.Text = "Data de nascimento";
            }
            else
            {
                entryCPFCNPJ.MaxLength = 14;
                labelCNPJCPF.Text = "CNPJ";
                labelDataCadastro.Text = "Data de cadastro";
            }
        }

        private UseEntry GetEntryForUC()
        {
            // The nine-digit limit keeps the largest possible value, 999,999,999, below
            // int.MaxValue (2,147,483,647), so the value always fits the int? that CodigoUc is
            // bound through.
            var entryUc = new UseEntry()
            {
                VerticalOptions = LayoutOptions.Center,
                Keyboard = Keyboard.Numeric,
                TipoCampo = TipoCampo.DefaultApenasNumero,
                MaxLength = 9
            };
            // IntNullableConverter carries the text between the entry and the int? CodigoUc
            // property.
            entryUc.SetBinding(Entry.TextProperty, "CodigoUc", BindingMode.Default, new IntNullableConverter());
            // Leaving the UC field offers the UC number as a default nickname.
            entryUc.Unfocused += entryUc_Unfocused;

            return entryUc;
        }

        /// <summary>
        /// Copies the UC text only when the nickname entry exists and is still empty, so a nickname
        /// the user typed is never overwritten. For example, UC "123456" with a blank nickname
        /// becomes nickname "123456".
        /// </summary>
        private void entryUc_Unfocused(object sender, FocusEventArgs e)
        {
            if (entryApelido != null
                && string.IsNullOrEmpty(entryApelido.Text))
            {
                entryApelido.Text = ((Entry)sender).Text;
            }
        }

        private UseEntry GetEntryForDigito()
        {
            // MaxLength 1 with a numeric-only field limits the digit to a single character from 0
            // to 9.
            var entryDigito = new UseEntry()
            {
                Keyboard = Keyboard.Numeric,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 100,
                TipoCampo = TipoCampo.DefaultApenasNumero,
                MaxLength = 1
            };
            entryDigito.SetBinding(Entry.TextProperty, "Digito", BindingMode.Default, new IntNullableConverter());

            return entryDigito;
        }

        /// <summary>
        /// Shows the loading overlay and runs the registration call on a worker thread. If
        /// EfetuaCadastro fails, the exception surfaces at the await and reaches the outer catch.
        /// </summary>
        private async void CommandCadastrar()
        {
            try
            {
                AlertUtils.ShowLoading("Cadastrando");

                await Task.Run(async () =>
                {
                    var controller = new LoginController();
                    await controller.EfetuaCadastro(dadosCadastroDTO);

                    // This work is queued to the UI thread, not awaited. The outer Task.Run
                    // finishes, and the finally hides the loading overlay, without waiting for it.
                    // Errors raised in here are handled only by the inner catch.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            // Login type is read again here, at completion, to choose between
                            // logging in directly and waiting for e-mail confirmation.
                            if (VariaveisAmbiente.Authorization.TipoLogin != TipoLogin.EmailESenha)
                            {
                                // Reuses the values just registered to log in, so the user does
                                // not have to type them again. Only the password is passed through
                                // CriptografiaE2.Criptografar; the DTO's Senha is left as typed.
                                var dadosLogin = new Model.InfoLogin
                                {
                                    UC = dadosCadastroDTO.CodigoUc,
                                    Digito = dadosCadastroDTO.Digito,
                                    CpfCnpj = dadosCadastroDTO.Cnpj,
                                    Senha = CriptografiaE2.Criptografar(dadosCadastroDTO.Senha),
                                    Email = dadosCadastroDTO.Email
                                };

                                var autenticacaoController = new AutenticacaoController();
                                await autenticacaoController.ExecutaAutenticacao(dadosLogin);

                                await UseMsgAlertAsync("Dados cadastrados com sucesso.");

                                App.currentApp.ShowEhClienteMenuPage();

                                // CodigoUc.Value throws if the UC entry was left empty; that
                                // exception lands in the inner catch and is shown through
                                // UseMsgError.
                                App.MainPageView.SelecionarUC(dadosCadastroDTO.CodigoUc.Value, true);
                            }
                            else
                            {
                                // For e-mail logins the account needs confirmation first, so no
                                // authentication is attempted and the page is simply popped.
                                await UseMsgAlertAsync("Uma mensagem contendo um link de confirmação foi enviado para seu e-mail.\nSomente após essa confirmação será possível acessar a Agência Virtual.\nCaso o e-mail não seja recebido entre em contato com a empresa.");

                                await Navigation.PopAsync();
                            }

                        }
                        catch (Exception ex)
                        {
                            UseMsgError(ex);
                        }
                    });
                });
            }
            catch (Exception ex)
            {
                this.UseMsgError(ex);
            }
            finally
            {
                AlertUtils.HideLoading();
            }
        }

        /// <summary>
        /// A null selection is ignored and leaves the current avatar in place. Any non-null value
        /// must be a string, or the cast throws InvalidCastException.
        /// </summary>
        public void SalvarModifPopup(object obj)
        {
            if (obj == null) return;

            string avatarnovo = (string)obj;

            dadosCadastroDTO.Avatar = avatarnovo;
        }

        /// <summary>
        /// Fixed list behind the person-type picker. The order matters, because
        /// pickerTpPessoa_SelectedIndexChanged checks index 0 to choose CPF, while Id holds the
        /// value 1 or 2.
        /// </summary>
        private class TipoPessoa
        {
            public int Id { get; set; }
            public string Descricao { get; set; }

            public static List<TipoPessoa> GetTipos()
            {
                // A new list is built on every call; the picker keeps the one it received during
                // InitComponent.
                return new List<TipoPessoa>
                {
                    new TipoPessoa{ Id = 1, Descricao = "Física" },
                    new TipoPessoa{ Id = 2, Descricao = "Jurídica" }
                };
            }
        }
    }
}
