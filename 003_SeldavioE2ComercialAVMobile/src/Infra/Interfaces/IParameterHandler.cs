/*
 * Internal string key-value store: a parameter is written under a key and read back by that key.
 */
namespace Seldavio.E2.Comercial.AV.Mobile.Infra.Interfaces
{
    internal interface IParameterHandler
    {
        void WriteParameter(string key, string value);
        string ReadParameter(string key);
    }
}
