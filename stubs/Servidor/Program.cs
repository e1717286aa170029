// Stand-in for the app's Web API and its push server (see README "Server stand-in"): starts it alone.
// Arguments: --urls http://127.0.0.1:5080 [--dados file.json] [--estado state.json] [--tipo-login 1..7];
// the login type may also come from the environment variable SERVIDOR_TIPO_LOGIN.
using Stubs;

var configuracao = new ConfigurationBuilder().AddCommandLine(args).Build();
var tipoLogin = configuracao["tipo-login"] ?? Environment.GetEnvironmentVariable("SERVIDOR_TIPO_LOGIN");
using var servidor = Servidor.Iniciar(configuracao["urls"] ?? "http://127.0.0.1:5080", configuracao["dados"], configuracao["estado"],
    int.TryParse(tipoLogin, out var tipo) ? tipo : null);
Console.WriteLine($"Web API: {servidor.WebApiEndereco}  Push: {servidor.ServidorPushApi}");
await servidor.App.WaitForShutdownAsync();
