/*
 * Holds app-wide theme values as public static fields: the app name and version strings, a logo
 * resource name, a flag, and the colours for views, entries, buttons, list cells and tiles. The
 * fields are not readonly, so code can reassign them at run time, but UseTileBasico and UseTitle
 * read them while being constructed, so a new value reaches only controls built afterwards. Static
 * initializers run in the order written, which lets later fields copy earlier ones.
 */
using Seldavio.E2.Comercial.AV.Mobile.Model;
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Utils
{
    public class VariaveisTheme
    {
        /// <summary>
        /// Has no initializer, so it stays null until something assigns it.
        /// </summary>
        public static DadosEmpresaModel Empresa;

        public static string AppName = "MILATOR MOBI";

        public static string AppVersao = "1.8.0.0";

        public static string LogoPaginaPrincipal = "ImgLogoTelaInicial";

        public static bool EmpresaCuidaIluminacaoPublica = false;

        public static Color CorTheme = Cores.AzulBaseSeldavio;

        public static Color CorThemeAlfa = Cores.AzulBaseSeldavioAlfa;

        public static Color DisabledBackgroundColor = Color.FromRgb(230, 230, 230);

        public static Color BackgroundViewColor = Color.FromHex("#FAFAFA");

        public static Color BackgroundTitleViewColor = Color.FromHex("#F5F5F5");

        /// <summary>
        /// Starts with the same Cores value as CorTheme and CorBotaoPadrao, but these are separate
        /// fields, so reassigning one does not change the others.
        /// </summary>
        public static Color CorNavigationBar = Cores.AzulBaseSeldavio;
        public static Color CorTextNavigationBar = Color.White;

        public static Color CorBotaoPadrao = Cores.AzulBaseSeldavio;

        public static Color CorBotaoSelecionado = Color.FromRgb(38, 89, 131);

        public static Color CorBotaoTexto = Cores.branco;

        public static Color CorBotaoExcluir = Color.FromHex("#D50000");

        public static Color CorEntryBorda = Color.FromHex("#6D6D6D");

        public static Color CorEntryTexto = Color.FromHex("#575757");

        /// <summary>
        /// Decided once, when the class is first initialized: iOS gets Cores.branco, other
        /// platforms the value BackgroundViewColor holds at that moment, which is already set
        /// because it is declared earlier.
        /// </summary>
        public static Color CorEntryFundo = Device.OS == TargetPlatform.iOS ? Cores.branco : BackgroundViewColor;

        public static Color CorEntryPlaceHolder = Color.Default;

        public static Color CorLine = Color.Gray;

        public static Color CorLabelTitle = Cores.AzulBaseSeldavio;

        public static Color CorLabelTexto = Color.FromHex("#575757");

        #region CORES TILES
        public static Color CorTileLabelHorizontal = Color.FromHex("#4C4C4C");
        public static Color CorBordasTile = Color.FromHex("#D6D6D6");
        public static Color CorBaseSistemaTile = Color.FromHex("#F6F8FA");
        public static Color CorBaseSistemaClickTile = Color.FromHex("#ECEFF4");
        #endregion

        #region CORES VIEWCELL

        /// <summary>
        /// Copies BackgroundViewColor's value at initialization; reassigning BackgroundViewColor
        /// later does not change this field.
        /// </summary>
        public static Color CorViewCell1 = BackgroundViewColor;
        public static Color CorViewCell2 = Color.FromHex("#E6E6E6");
        public static Color CorViewCellSelecionada = Color.FromHex("#e0e0e0");
        #endregion

        #region CORES USE TILE HOME
        /// <summary>
        /// Each base colour in this region is followed by a matching Click field; add both together
        /// when adding a colour so the pairs stay aligned.
        /// </summary>
        public static Color CorTileHomeAzul = Color.FromHex("#2196f3");
        public static Color CorTileHomeAzulClick = Color.FromHex("#1565c0");

        public static Color CorTileHomeTeal = Color.FromHex("#009688");
        public static Color CorTileHomeTealClick = Color.FromHex("#00695c");

        public static Color CorTileHomeGreen = Color.FromHex("#689f38");
        public static Color CorTileHomeGreenClick = Color.FromHex("#33691e");

        public static Color CorTileHomeIndigo = Color.FromHex("#3f51b5");
        public static Color CorTileHomeIndigoClick = Color.FromHex("#283593");

        public static Color CorTileHomeOrange = Color.FromHex("#ef6c00");
        public static Color CorTileHomeOrangeClick = Color.FromHex("#e65100");

        public static Color CorTileHomeRed = Color.FromHex("#f44336");
        public static Color CorTileHomeRedClick = Color.FromHex("#d32f2f");

        public static Color CorTileHomePurple = Color.FromHex("#9c27b0");
        public static Color CorTileHomePurpleClick = Color.FromHex("#7b1fa2");

        public static Color CorTileHomeRedMilator1 = Color.FromHex("#831d20");
        public static Color CorTileHomeRedMilator1Click = Color.FromHex("#69171a");

        public static Color CorTileHomeRedMilator2 = Color.FromHex("#ff1e27"); 
        public static Color CorTileHomeRedMilator2Click =
         Color.FromHex("#e60008");

        public static Color CorTileHomeRedMilator3 = Color.FromHex("#b3494d"); 
        public static Color CorTileHomeRedMilator3Click = Color.FromHex("#913b3e");

        public static Color CorTileHomeRedMilator4 = Color.FromHex("#930909"); 
        public static Color CorTileHomeRedMilator4Click = Color.FromHex("#780808");

        public static Color CorTileHomeRedMilator5 = Color.FromHex("#af2525"); 
        public static Color CorTileHomeRedMilator5Click = Color.FromHex("#931f1f");

        #endregion

    }
}
