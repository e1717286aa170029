namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Interfaces
{
    /// <summary>
    /// interface do plataform Specific
    /// 
    /// A intenção dela é copiar os arquivos (no caso do projeto) pdf e banco para um diretório específico da plataforma.
    /// </summary>

    public interface ICopyFileHelper
    {
        /// <summary>
        /// Copies a bundled asset named fileName into pathToSave.
        /// </summary>
        void CopyFromAssets(string pathToSave, string fileName);
        void CopyFromResources(string pathToSave, string name, string ofType, string subpath);
        /// <summary>
        /// Returns the platform's private folder, which callers use as the destination path.
        /// </summary>
        string GetPersonalFolder();
    }
}
