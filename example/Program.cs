using MudBlazor.Services;

var builder = WebApplication.CreateBuilder(args);
// Serves the library's and MudBlazor's files from the build output in every environment.
builder.WebHost.UseStaticWebAssets();
builder.Services.AddRazorComponents().AddInteractiveServerComponents();
builder.Services.AddMudServices();

var app = builder.Build();
app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<FileManager.Ejemplo.App>().AddInteractiveServerRenderMode();
app.Run();
