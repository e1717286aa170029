namespace Seldavio.E2.Comercial.AV.Mobile.Model
{
    /// <summary>
    /// Internet is 0, so an unset origin counts as website.
    /// </summary>
    public enum OrigemAtendimento
    {
        /// <summary>
        /// Atendimentos realizados e registrados no website
        /// </summary>
        Internet = 0,
        /// <summary>
        /// Atendimentos realizados e registrados através do aplicativo mobile
        /// </summary>
        Mobile = 1
    }
}
