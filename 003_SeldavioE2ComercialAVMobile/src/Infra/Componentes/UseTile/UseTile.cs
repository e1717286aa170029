using Xamarin.Forms;

namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Componentes.UseTile
{
    /// <summary>
    /// Implicit numbering from 0; reordering changes the values of existing members.
    /// </summary>
    public enum HomeType
    {
        Simple,
        Full,
    }

    /// <summary>
    /// Implicit numbering from 0, so Azul is 0 and RedMilator7 is 13; append new colours at the
    /// end.
    /// </summary>
    public enum HomeColor
    {
        Azul,
        Green,
        Indigo,
        Orange,
        Teal,
        Red,
        Purple,
        RedMilator1,
        RedMilator2,
        RedMilator3,
        RedMilator4,
        RedMilator5,
        RedMilator6,
        RedMilator7
    }
}
