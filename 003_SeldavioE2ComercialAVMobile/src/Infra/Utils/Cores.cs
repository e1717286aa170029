/*
 * Holds a fixed palette as public static Xamarin.Forms.Color fields. They are built once when the
 * class is first used and read directly as Cores.name. The constructor does nothing, so creating
 * an instance adds nothing. The fields are not readonly, so assigning one changes the color for
 * every later reader.
 */
using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Utils
{
    public class Cores
    {
        public Cores()
        {

        }

        public static Xamarin.Forms.Color preto = Color.FromHex("#000000");
        public static Xamarin.Forms.Color branco = Color.FromHex("#FFFFFF");
        /// <summary>
        /// Eight hex digits are read as alpha and then RGB, so a leading 00 makes this fully
        /// transparent.
        /// </summary>
        public static Xamarin.Forms.Color transparente = Color.FromHex("#00000000");

        public static Xamarin.Forms.Color azulclaro = Color.FromHex("#E0F0FB");
        public static Xamarin.Forms.Color azul = Color.FromHex("#33B5E5");
        public static Xamarin.Forms.Color azulescuro = Color.FromHex("#0099CC");

        public static Xamarin.Forms.Color verdeclaro = Color.FromHex("#E4F7E4");
        public static Xamarin.Forms.Color verde = Color.FromHex("#99CC00");
        public static Xamarin.Forms.Color verdeescuro = Color.FromHex("#669900");

        public static Xamarin.Forms.Color laranjaclaro = Color.FromHex("#FBF2E0");
        public static Xamarin.Forms.Color laranja = Color.FromHex("#FFBB33");
        public static Xamarin.Forms.Color laranjaescuro = Color.FromHex("#FF8800");

        public static Xamarin.Forms.Color vermelho = Color.FromHex("#FF4444");
        public static Xamarin.Forms.Color vermelhoescuro = Color.FromHex("#CC0000");

        public static Xamarin.Forms.Color roxo = Color.FromHex("#AA66CC");
        public static Xamarin.Forms.Color roxoescuro = Color.FromHex("#9933CC");

        public static Xamarin.Forms.Color amareloclaro = Color.FromHex("#FBFAE1");
        public static Xamarin.Forms.Color amarelo = Color.FromHex("#F4F2B3");

        /// <summary>
        /// Three-digit hex is shorthand with each digit doubled, so "#EEE" equals "#EEEEEE".
        /// </summary>
        public static Xamarin.Forms.Color cinza9 = Color.FromHex("#EEE");
        public static Xamarin.Forms.Color cinza8 = Color.FromHex("#DDD");
        public static Xamarin.Forms.Color cinza7 = Color.FromHex("#CCC");
        public static Xamarin.Forms.Color cinza6 = Color.FromHex("#BBB");
        public static Xamarin.Forms.Color cinza5 = Color.FromHex("#999");
        public static Xamarin.Forms.Color cinza4 = Color.FromHex("#777");
        public static Xamarin.Forms.Color cinza3 = Color.FromHex("#555");
        public static Xamarin.Forms.Color cinza2 = Color.FromHex("#333");
        public static Xamarin.Forms.Color cinza1 = Color.FromHex("#111");

        /// <summary>
        /// The leading 22 and 44 are alpha bytes. They give mostly transparent overlays of a grey
        /// and of the same shade as azul.
        /// </summary>
        public static Xamarin.Forms.Color cinzatransparente = Color.FromHex("#22555555");
        public static Xamarin.Forms.Color azultransparente = Color.FromHex("#4433B5E5");

        /// <summary>
        /// FromRgb takes integer channels from 0 to 255. Using 183 for all three gives a neutral
        /// grey.
        /// </summary>
        public static Xamarin.Forms.Color cinzaPadrao = Color.FromRgb(183, 183, 183);

        public static Xamarin.Forms.Color cinzaListView = Color.FromRgb(122, 122, 122);

        /// <summary>
        /// Color.Default is not a real color but a marker that tells controls to use the platform's
        /// own default.
        /// </summary>
        public static Xamarin.Forms.Color Default = Color.Default;

        public static Xamarin.Forms.Color AzulI2Seldavio = Color.FromRgb(75, 129, 174);

        public static Xamarin.Forms.Color AzulBaseSeldavio = Color.FromHex("#7f3538");
        public static Xamarin.Forms.Color AzulBaseSeldavioAlfa = Color.FromHex("#7f3538");
    }
}
