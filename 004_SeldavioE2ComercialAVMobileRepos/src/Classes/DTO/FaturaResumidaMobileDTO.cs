namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes.DTO
{
    /// <summary>
    /// Extends the agency bill summary with the customer's name and address for display on the
    /// device.
    /// </summary>
    public class FaturaResumidaMobileDTO : FaturaResumidaAgenciaDTO
    {
        public string Nome { get; set; }
        public string Endereco { get; set; }
        public string Bairro { get; set; }
        public string Municipio { get; set; }
        public string Complemento { get; set; }
    }
}
