// Stand-in for the Android device and Xamarin.Forms' Android platform (see README): the start.
using System;

namespace HostAndroid
{
    /// <summary>
    /// Starts the app on the stand-in device, prints each screen, and runs the commands read from
    /// standard input, one a line, until quit, the end of the input or the end of the app.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            using (var aparelho = new Aparelho())
            {
                try
                {
                    Console.Write(aparelho.Iniciar(args));
                }
                catch (ArgumentException e)
                {
                    Console.Error.WriteLine(e.Message);
                    return 2;
                }
                string linha;
                while (!aparelho.Encerrado && (linha = Console.ReadLine()) != null)
                {
                    Console.WriteLine("> " + linha);
                    Console.Write(aparelho.Executar(linha));
                }
                return aparelho.Falhou ? 1 : 0;
            }
        }
    }
}
