// Stand-in for the program's back-end web service (see README).
var app = WebApplication.CreateBuilder(args).Build();
app.Run();
