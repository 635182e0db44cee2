using System.Collections.Concurrent;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace HouseholdServer
{
    /// <summary>
    /// A small working replacement for the household sync server, which is not here: apps connect
    /// to /ws by WebSocket and trade ShoppingList.Contracts messages. Each household's items are
    /// kept in memory only. Start: dotnet run -- --urls http://127.0.0.1:5080
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Build(args).Run();
        }

        public static WebApplication Build(string[] args)
        {
            var app = WebApplication.CreateBuilder(args).Build();
            var households = new ConcurrentDictionary<string, Household>();

            app.UseWebSockets();
            app.Map("/ws", async context =>
            {
                if (!context.WebSockets.IsWebSocketRequest)
                {
                    context.Response.StatusCode = StatusCodes.Status400BadRequest;
                    return;
                }

                using (var socket = await context.WebSockets.AcceptWebSocketAsync())
                {
                    await new HouseholdConnection(socket, households).Run(app.Lifetime.ApplicationStopping);
                }
            });
            return app;
        }
    }
}
