namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils
{
    /// <summary>
    /// The environment a call runs in, handed through every layer; the app builds one with
    /// (0, 0) and no layer reads it.
    /// </summary>
    public class DadosAmbiente
    {
        public DadosAmbiente(int codigoEmpresa, int codigoUsuario)
        {
        }
    }
}
