/*
 * Starts the WebAssembly host, mounting App on the #app element and registering an HttpClient
 * based at the site's address.
 */
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;

namespace PgCompletionist;

public class Program
{
    public static async Task Main(string[] args)
    {
        var builder = WebAssemblyHostBuilder.CreateDefault(args);
        builder.RootComponents.Add<App>("#app");
        builder.Services.AddScoped(sp => new HttpClient { BaseAddress = new Uri(builder.HostEnvironment.BaseAddress) });
        await builder.Build().RunAsync();
    }
}
