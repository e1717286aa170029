/*
 * One menu entry: title, icon path, a NavigateOpt target, an id and two flags.
 */
using Seldavio.E2.Comercial.AV.Mobile.Infra.Enums;


namespace Seldavio.E2.Comercial.AV.Mobile.Model
{
    public class MenuItemOpcoes
    {
        public string Title { get; set; }
        public string IconSource { get; set; }
        public NavigateOpt Menu { get; set; }
        public int Id { get; set; }
        public bool IsSeparador { get; set; }
        public bool IsTitulo { get; set; }

        /// <summary>
        /// Both flags start false, so an entry is an ordinary item unless a caller marks it as a
        /// separator or a heading.
        /// </summary>
        public MenuItemOpcoes()
        {
            IsSeparador = false;
            IsTitulo = false;
        }
    }
}
