// Stand-in for the app's Web API and its push server (see README).
var app = WebApplication.CreateBuilder(args).Build();
app.Run();
