/*
 * Android implementation of ICopyFileHelper, registered with the Xamarin.Forms dependency service.
 * It copies a bundled asset into a directory and reports the personal folder path with a trailing
 * separator. CopyFromResources is not supported here.
 */
using System;
using System.IO;
using Android.App;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(Seldavio.E2.Comercial.AV.Mobile.Droid.Dependencies.CopyFileHelper))]

namespace Seldavio.E2.Comercial.AV.Mobile.Droid.Dependencies
{
    class CopyFileHelper : ICopyFileHelper
    {

        public void CopyFromAssets(string pathToSave, string fileName)
        {
            var newFile = Path.Combine(pathToSave, fileName);
            // The copy runs only when no file by that name exists yet, so an existing file is
            // never overwritten.
            if (!File.Exists(newFile))
            {
                try
                {
                    using (var br = new BinaryReader(Application.Context.Assets.Open(fileName)))
                    {
                        using (var bw = new BinaryWriter(new FileStream(newFile, FileMode.Create,
                            FileAccess.ReadWrite, FileShare.ReadWrite)))
                        {
                            byte[] buffer = new byte[2048];
                            int length = 0;
                            // Reads 2048-byte chunks until Read returns 0. Each write uses length,
                            // so a short final chunk, such as 500 bytes, adds no stale buffer
                            // bytes.
                            while ((length = br.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                bw.Write(buffer, 0, length);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception("Erro ao copiar assets. " + ex.Message);
                }
            }
        }

        public void CopyFromResources(string pathToSave, string name, string ofType, string subpath)
        {
            throw new NotSupportedException();
        }

        public string GetPersonalFolder()
        {
            var path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // A trailing separator lets callers append a file name by plain concatenation.
            if (!path.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                path += Path.DirectorySeparatorChar;
            }

            return path;
        }
    }
}
