// A plain stand-in for the game's score server, which can't be had here; the game reaches it through http_proxy.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace LeaderboardServer
{
    public static class LeaderboardServer
    {
        private sealed record Entry(string Game, string Name, int Score, DateTime Date);

        public static WebApplication Create(int port)
        {
            var builder = WebApplication.CreateBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.ConfigureKestrel(options =>
            {
                options.AllowHostHeaderOverride = true;
                options.Listen(IPAddress.Loopback, port);
            });
            var app = builder.Build();
            var entries = new List<Entry>();

            app.MapGet("/adduserstats.php", (string game, string name, string score) =>
            {
                if (string.IsNullOrEmpty(name) || !int.TryParse(score, NumberStyles.Integer, CultureInfo.InvariantCulture, out int value))
                    return Results.StatusCode(400);
                lock (entries)
                    entries.Add(new Entry(game, name, value, DateTime.Now));
                return Results.Text("true01");
            });

            app.MapGet("/showuserstats.php", (string game, string show) =>
            {
                DateTime now = DateTime.Now;
                Func<DateTime, bool> inPeriod;
                if (show == "gametoday") inPeriod = d => d.Date == now.Date;
                else if (show == "gamemonth") inPeriod = d => d.Year == now.Year && d.Month == now.Month;
                else if (show == "gamealltime") inPeriod = d => true;
                else return Results.StatusCode(400);

                List<Entry> snapshot;
                lock (entries)
                    snapshot = entries.ToList();
                var lines = snapshot
                    .Where(e => e.Game == game && inPeriod(e.Date))
                    .GroupBy(e => e.Name)
                    .Select(g => new { Name = g.Key, Score = g.Max(e => e.Score) })
                    .OrderByDescending(r => r.Score).ThenBy(r => r.Name, StringComparer.Ordinal)
                    .Take(100)
                    .Select((r, i) => (i + 1) + ". " + r.Name + "\t" + r.Score);
                return Results.Text("true01" + string.Join("\n", lines));
            });

            return app;
        }

        public static void Main(string[] args)
        {
            Create(int.Parse(args[0])).Run();
        }
    }
}
