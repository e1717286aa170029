/*
 * Builds a contact page: a grid of labelled phone numbers with call icons, optional links to topic
 * pages, and a block of address, website and social icons, all inside one scroll view. The
 * constructor first sets the page title from the client flag. It then creates every control and
 * wires its handlers, arranges the controls into layouts, and finally sets the scroll view as the
 * page content. That order matters because the layout step reads the controls, and the content
 * step reads the scroll view that the layout step creates. Number labels and their phone icons
 * share one handler, which dials whatever text the label shows, while topic labels push new pages
 * and forward the same client flag.
 */
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseImage;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseLabel;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseScrollView;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTitle;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.View.FaleConosco
{
	/// <summary>
	/// Contact page whose title and visible sections depend on the client flag chosen at
	/// construction.
	/// </summary>
	public class FaleConoscoView : Infra.Componentes.UseContentPage.UseContentPage
	{
		UseLabel lbEmergencia, lbEmergenciaNum, lbComercial, lbComercialNum, lbOuvidoria, lbOuvidoriaNum, lbAneel, lbAneelNum, lbWhatsApp, lbWhatsAppNum;
		UseLabel lbDuvidas, lbReclamacoes, lbElogios, lbSugestoes;
		UseImage imgTelefoneEmergencia, imgTelefoneComercial, imgTelefoneOuvidoria, imgTelefoneAneel, imgTelefoneWhatsApp;
		UseLabel lbRua, lbBairro, lbCidade, lbWebsite;
		UseImage imgFacebook, imgTwitter, imgLinkedin, imgYouTube, imgInstagram;
		Xamarin.Forms.Style stylePhone;
		Xamarin.Forms.Style styleDesc;
		/// <summary>
		/// Set once in the constructor. It decides the title type and whether the topic links are
		/// laid out, and it is forwarded to most topic pages.
		/// </summary>
		bool cliente;

		UseScrollView scrollContent;

		/// <summary>
		/// Defaults to client mode. The base receives a custom title type, which the branch below
		/// replaces with one of two specific types.
		/// </summary>
		public FaleConoscoView(bool _cliente = true) : base(TipoTitulo.Personalizado)
		{
			cliente = _cliente;

			// The page itself has no padding; spacing comes from the theme styles on the inner
			// stacks instead.
			Padding = 0;

			if (_cliente)
			{
				SetTipoTitle(TipoTitulo.ApelidoUC);
			}
			else
			{
				SetTipoTitle(TipoTitulo.NomeCoop);
			}
			// Criar componentes
			initComponent();
			// Carregar Layout
			initLayout();

			// scrollContent is only assigned inside initLayout, so this line must run after it, or
			// the page would receive null content.
			Content = scrollContent;
		}

		/// <summary>
		/// Two shared label styles: stylePhone right-aligns italic medium text for numbers, and
		/// styleDesc left-aligns small text for descriptions. Both must exist before any label is
		/// built with them.
		/// </summary>
		private void setStyles()
		{
			stylePhone = new Xamarin.Forms.Style(typeof(UseLabel))
			{
				Setters =
				{
					new Setter { Property = Label.HorizontalOptionsProperty, Value = LayoutOptions.EndAndExpand },
					new Setter { Property = Label.VerticalOptionsProperty, Value = LayoutOptions.Fill },
					new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Italic },
					new Setter { Property = Label.FontSizeProperty, Value =  Utils.FontSize(NamedSize.Medium) },
				}
			};

			styleDesc = new Xamarin.Forms.Style(typeof(UseLabel))
			{
				Setters =
				{
					new Setter { Property = Label.HorizontalOptionsProperty, Value = LayoutOptions.StartAndExpand },
					new Setter { Property = Label.VerticalOptionsProperty, Value = LayoutOptions.Fill },
					new Setter { Property = Label.FontSizeProperty, Value =  Utils.FontSize(NamedSize.Small) },
				}
			};
		}

		private void initComponent()
		{
			// Styles come first because the labels created below read stylePhone and styleDesc,
			// and a null Style would leave them unstyled.
			setStyles();

			lbEmergencia = new UseLabel
			{
				Style = styleDesc,
				Text = "Call Center e Emergência"
			};

			// The number text comes from the theme company data and is also the exact string
			// passed to the dialler on click, in whatever format it is stored.
			lbEmergenciaNum = new UseLabel
			{
				Style = stylePhone,
				Text = VariaveisTheme.Empresa.TelEmergencia,
				TextColor = VariaveisTheme.CorTheme
			};
			lbEmergenciaNum.Clicked += lbEmergenciaNum_Clicked;

			lbComercial = new UseLabel
			{
				Style = styleDesc,
				Text = "Comercial"
			};

			// This number and the WhatsApp one are fixed strings rather than company data, so they
			// do not change with the theme company.
			lbComercialNum = new UseLabel
			{
				Style = stylePhone,
				Text = "0800 555 0101",
				TextColor = VariaveisTheme.CorTheme
			};
			lbComercialNum.Clicked += lbComercialNum_Clicked;

			lbOuvidoria = new UseLabel
			{
				Style = styleDesc,
				Text = "Ouvidoria"
			};

			lbOuvidoriaNum = new UseLabel
			{
				Style = stylePhone,
				Text = VariaveisTheme.Empresa.TelOuvidoria,
				TextColor = VariaveisTheme.CorTheme
			};
			lbOuvidoriaNum.Clicked += lbOuvidoriaNum_Clicked;

			lbWhatsApp = new UseLabel
			{
				Style = styleDesc,
				Text = "WhatsApp",
			};

			lbWhatsAppNum = new UseLabel
			{
				Style = stylePhone,
				Text = "0800 555 0102",
				TextColor = VariaveisTheme.CorTheme
			};
			lbWhatsAppNum.Clicked += lbWhatsAppNum_Clicked;

			lbAneel = new UseLabel
			{
				Style = styleDesc,
				Text = "ANEEL"
			};

			lbAneelNum = new UseLabel
			{
				Style = stylePhone,
				Text = VariaveisTheme.Empresa.TelAneel,
				TextColor = VariaveisTheme.CorTheme
			};
			lbAneelNum.Clicked += lbAneelNum_Clicked;

			// Each phone icon subscribes to the same handler as its number label, so tapping
			// either the icon or the number dials that label's text.
			imgTelefoneEmergencia = new UseImage(true)
			{
				Aspect = Aspect.AspectFill,
				HeightRequest = 40,
				WidthRequest = 40,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				Source = "ImgTelefone"
			};
			imgTelefoneEmergencia.Clicked += lbEmergenciaNum_Clicked;

			imgTelefoneOuvidoria = new UseImage(true)
			{
				Aspect = Aspect.AspectFill,
				HeightRequest = 40,
				WidthRequest = 40,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				Source = "ImgTelefone"
			};
			imgTelefoneOuvidoria.Clicked += lbOuvidoriaNum_Clicked;

			imgTelefoneWhatsApp = new UseImage(true)
			{
				Aspect = Aspect.AspectFill,
				HeightRequest = 40,
				WidthRequest = 40,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				Source = "ImgTelefone"
			};
			imgTelefoneWhatsApp.Clicked += lbWhatsAppNum_Clicked;

			imgTelefoneAneel = new UseImage(true)
			{
				Aspect = Aspect.AspectFill,
				HeightRequest = 40,
				WidthRequest = 40,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				Source = "ImgTelefone"
			};
			imgTelefoneAneel.Clicked += lbAneelNum_Clicked;



			imgTelefoneComercial = new UseImage(true)
			{
				Aspect = Aspect.AspectFill,
				HeightRequest = 40,
				WidthRequest = 40,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				Source = "ImgTelefone"
			};
			imgTelefoneComercial.Clicked += lbComercialNum_Clicked;

			// FontSize here is a local value, so it takes precedence over any font size that the
			// LbLink style sets. The same holds for the other three topic labels.
			lbDuvidas = new UseLabel
			{
				TextColor = VariaveisTheme.CorTheme,
				Style = ThemeStyle.LbLink,
				FontSize = Device.GetNamedSize(NamedSize.Large, typeof(UseLabel)),
				Text = "Dúvidas"
			};
			lbDuvidas.Clicked += lbDuvidas_Clicked;

			// Visible only for clients. The label is also added to the layout only when the flag
			// is set.
			lbReclamacoes = new UseLabel
			{
				TextColor = VariaveisTheme.CorTheme,
				Style = ThemeStyle.LbLink,
				FontSize = Device.GetNamedSize(NamedSize.Large, typeof(UseLabel)),
				Text = "Reclamações",
				IsVisible = cliente,
			};
			lbReclamacoes.Clicked += lbReclamacoes_Clicked;

			lbElogios = new UseLabel
			{
				TextColor = VariaveisTheme.CorTheme,
				Style = ThemeStyle.LbLink,
				FontSize = Device.GetNamedSize(NamedSize.Large, typeof(UseLabel)),
				Text = "Elogios"
			};
			lbElogios.Clicked += lbElogios_Clicked;

			lbSugestoes = new UseLabel
			{
				TextColor = VariaveisTheme.CorTheme,
				Style = ThemeStyle.LbLink,
				FontSize = Device.GetNamedSize(NamedSize.Large, typeof(UseLabel)),
				Text = "Sugestões"
			};
			lbSugestoes.Clicked += lbSugestoes_Clicked;

			// The address lines use inline properties rather than a shared style, and each shows
			// one field of the theme company data.
			lbRua = new UseLabel
			{
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.End,
				FontAttributes = FontAttributes.Italic,
				FontSize = Utils.FontSize(NamedSize.Small),
				Text = VariaveisTheme.Empresa.Endereco
			};

			lbBairro = new UseLabel
			{
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.End,
				FontAttributes = FontAttributes.Italic,
				FontSize = Utils.FontSize(NamedSize.Small),
				Text = VariaveisTheme.Empresa.Bairro
			};

			lbCidade = new UseLabel
			{
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.End,
				FontAttributes = FontAttributes.Italic,
				FontSize = Utils.FontSize(NamedSize.Small),
				Text = VariaveisTheme.Empresa.Cidade
			};

			lbWebsite = new UseLabel
			{
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.End,
				FontAttributes = FontAttributes.Italic,
				FontSize = Utils.FontSize(NamedSize.Small),
				Text = VariaveisTheme.Empresa.PaginaWeb
			};


			// Sized 60 on tablets and 40 otherwise. The icon is shown only when the company has a
			// Facebook link, and the click handler repeats that check before opening anything.
			imgFacebook = new UseImage(true)
			{
				Aspect = Aspect.AspectFill,
				HeightRequest = App.IsTablet ? 60 : 40,
				WidthRequest = App.IsTablet ? 60 : 40,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Start,
				Source = "ImgLogoFacebook",
				IsVisible = !string.IsNullOrEmpty(VariaveisTheme.Empresa.LinkFacebook)
			};
			imgFacebook.Clicked += imgFacebook_Clicked;

			imgTwitter = new UseImage(true)
			{
				Aspect = Aspect.AspectFill,
				HeightRequest = App.IsTablet ? 60 : 40,
				WidthRequest = App.IsTablet ? 60 : 40,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Start,
				Source = "ImgLogoTwitter",
				IsVisible = !string.IsNullOrEmpty(VariaveisTheme.Empresa.LinkTwitter)
			};
			imgTwitter.Clicked += imgTwitter_Clicked;

			imgLinkedin = new UseImage(true)
			{
				Aspect = Aspect.AspectFill,
				HeightRequest = App.IsTablet ? 60 : 40,
				WidthRequest = App.IsTablet ? 60 : 40,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Start,
				Source = "ImgLogoLinkedin",
				IsVisible = !string.IsNullOrEmpty(VariaveisTheme.Empresa.LinkLinkedin)
			};
			imgLinkedin.Clicked += imgLinkedin_Clicked;

			// The YouTube and Instagram icons have no visibility condition, and their handlers
			// open fixed addresses instead of company data.
			imgYouTube = new UseImage(true)
			{
				Aspect = Aspect.AspectFill,
				HeightRequest = App.IsTablet ? 60 : 40,
				WidthRequest = App.IsTablet ? 60 : 40,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Start,
				Source = "ImgLogoYouTube"
			};
			imgYouTube.Clicked += imgYouTube_Clicked;

			imgInstagram = new UseImage(true)
			{
				Aspect = Aspect.AspectFill,
				HeightRequest = App.IsTablet ? 60 : 40,
				WidthRequest = App.IsTablet ? 60 : 40,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Start,
				Source = "ImgLogoInstagram"
			};
			imgInstagram.Clicked += imgInstagram_Clicked;
		}

		/// <summary>
		/// Returns without doing anything when the link is null or empty. Any exception from
		/// opening the URL goes to the base page's UseMsgError, so it does not escape the event
		/// handler.
		/// </summary>
		void imgLinkedin_Clicked(object sender, System.EventArgs e)
		{
			try
			{
				if (string.IsNullOrEmpty(VariaveisTheme.Empresa.LinkLinkedin))
					return;

				var utils = new Utils();
				utils.AbrirURL(VariaveisTheme.Empresa.LinkLinkedin);
			}
			catch (System.Exception ex)
			{
				UseMsgError(ex);
			}
		}

		void imgTwitter_Clicked(object sender, System.EventArgs e)
		{
			try
			{

				if (string.IsNullOrEmpty(VariaveisTheme.Empresa.LinkTwitter))
					return;

				var utils = new Utils();
				utils.AbrirURL(VariaveisTheme.Empresa.LinkTwitter);
			}
			catch (System.Exception ex)
			{
				UseMsgError(ex);
			}
		}

		void imgFacebook_Clicked(object sender, System.EventArgs e)
		{
			try
			{
				if (string.IsNullOrEmpty(VariaveisTheme.Empresa.LinkFacebook))
					return;

				var utils = new Utils();
				utils.AbrirURL(VariaveisTheme.Empresa.LinkFacebook);
			}
			catch (System.Exception ex)
			{
				UseMsgError(ex);
			}
		}

		/// <summary>
		/// Follows the same try/catch pattern as the handlers above, but with a fixed URL, so there
		/// is no empty check.
		/// </summary>
		void imgYouTube_Clicked(object sender, System.EventArgs e)
		{
			try
			{
				var utils = new Utils();
				utils.AbrirURL("https://www.youtube.com/user/examplecoop");
			}
			catch (System.Exception ex)
			{
				UseMsgError(ex);
			}
		}

		void imgInstagram_Clicked(object sender, System.EventArgs e)
		{
			try
			{
				var utils = new Utils();
				utils.AbrirURL("https://www.instagram.com/examplecoop/");
			}
			catch (System.Exception ex)
			{
				UseMsgError(ex);
			}
		}

		/// <summary>
		/// Dials the text the label currently shows, not a separately stored number, so changing
		/// the label's Text changes what gets dialled. The number label and its icon share this
		/// handler.
		/// </summary>
		private void lbAneelNum_Clicked(object sender, System.EventArgs e)
		{
			var utils = new Utils();
			utils.DiscarNumeroTelefone(lbAneelNum.Text);
		}

		private void lbOuvidoriaNum_Clicked(object sender, System.EventArgs e)
		{
			var utils = new Utils();
			utils.DiscarNumeroTelefone(lbOuvidoriaNum.Text);
		}

		private void lbWhatsAppNum_Clicked(object sender, System.EventArgs e)
		{
			var utils = new Utils();
			utils.DiscarNumeroTelefone(lbWhatsAppNum.Text);
		}

		private void lbComercialNum_Clicked(object sender, System.EventArgs e)
		{
			var utils = new Utils();
			utils.DiscarNumeroTelefone(lbComercialNum.Text);
		}

		private void lbEmergenciaNum_Clicked(object sender, System.EventArgs e)
		{
			var utils = new Utils();
			utils.DiscarNumeroTelefone(lbEmergenciaNum.Text);
		}

		private void initLayout()
		{
			// Three star columns in the ratio 4:5:2; on 330 units of width before spacing, they
			// get 120, 150 and 60 for description, number and icon. Only the first row is
			// declared, as Auto, and the grid adds the rows at indices 1 and 2 as children
			// reference them.
			var gridContato = new Xamarin.Forms.Grid
			{
				RowDefinitions =
				{
					new RowDefinition { Height = new GridLength (1, GridUnitType.Auto) }
				},
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
				}
			};

			// Children.Add takes the column before the row, so each trio fills row n across
			// columns 0 to 2.
			gridContato.Children.Add(lbEmergencia, 0, 0);
			gridContato.Children.Add(lbEmergenciaNum, 1, 0);
			gridContato.Children.Add(imgTelefoneEmergencia, 2, 0);

			gridContato.Children.Add(lbComercial, 0, 1);
			gridContato.Children.Add(lbComercialNum, 1, 1);
			gridContato.Children.Add(imgTelefoneComercial, 2, 1);

			gridContato.Children.Add(lbWhatsApp, 0, 2);
			gridContato.Children.Add(lbWhatsAppNum, 1, 2);
			gridContato.Children.Add(imgTelefoneWhatsApp, 2, 2);

			// Holds the topic links. The top padding of 20 separates this stack from the phone
			// grid above it.
			var stackContatos = new StackLayout
			{
				Padding = new Thickness(0, 20, 0, 0),
				Style = ThemeStyle.StackPadraoExpandFill,
				Spacing = 10
			};

			// On non-client pages this stack stays empty, so only the grid and the company block
			// have content.
			if (cliente)
			{
				stackContatos.Children.Add(lbDuvidas);
				stackContatos.Children.Add(lbReclamacoes);
				stackContatos.Children.Add(lbElogios);
				stackContatos.Children.Add(lbSugestoes);
			}

			// Shows the address lines and website, then a horizontal row of social icons at their
			// requested sizes, spaced 10 apart.
			var stackEmpresa = new StackLayout
			{
				Padding = new Thickness(0, 20, 0, 0),
				Style = ThemeStyle.StackPadraoExpandFill,
				Children =
				{
					lbRua,
					lbBairro,
					lbCidade,
					lbWebsite,
					new StackLayout
					{
						VerticalOptions = LayoutOptions.Start,
						HorizontalOptions = LayoutOptions.StartAndExpand,
						Orientation = StackOrientation.Horizontal,
						Spacing = 10,
						Children =
						{
							imgFacebook,
							imgLinkedin,
							imgYouTube,
							imgInstagram
						}
					}
					
				}
			};

			// Places the title on top, then a padded stack holding the grid, the topic links and
			// the company block, in that order. Wrapping everything in the scroll view lets
			// content taller than the screen scroll.
			scrollContent = new UseScrollView
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Content = new StackLayout
				{
					Style = ThemeStyle.StackContent,
					Children =
					{
						new UseTitle("Fale conosco", false),
						new StackLayout
						{
							Style = ThemeStyle.StackContentPadding,
							Children =
							{
								gridContato,
								stackContatos,
								stackEmpresa
							}
						}
					}
				}
			};
		}

		/// <summary>
		/// Pushes the suggestions page onto this page's navigation stack and forwards the client
		/// flag.
		/// </summary>
		private async void lbSugestoes_Clicked(object sender, System.EventArgs e)
		{
			await Navigation.PushAsync(new SugestoesView(cliente));
		}

		/// <summary>
		/// Pushes the compliments page with the client flag.
		/// </summary>
		private async void lbElogios_Clicked(object sender, System.EventArgs e)
		{
			await Navigation.PushAsync(new ElogiosView(cliente));
		}

		/// <summary>
		/// Unlike the other three topic pages, the complaints page is created without the client
		/// flag; its link only appears in client mode.
		/// </summary>
		private async void lbReclamacoes_Clicked(object sender, System.EventArgs e)
		{
			await Navigation.PushAsync(new ReclamacoesView());
		}

		/// <summary>
		/// Pushes the questions page with the client flag, so it can adapt to client or non-client
		/// use.
		/// </summary>
		private async void lbDuvidas_Clicked(object sender, System.EventArgs e)
		{
			await Navigation.PushAsync(new DuvidasView(cliente));
		}
	}
}
