// Stand-in for the game's server (updateInfo.php, getRankTable.php), the IP-to-country lookup and
// the flag and avatar images: an HTTP program on 127.0.0.1 that keeps the info each player posts,
// by the player's id, and answers the rank table from it, highest level first.
// Settings: GAME_SERVER_PORT (5380), GAME_SERVER_COUNTRY (the lookup's answer, US) and
// GAME_SERVER_DATA (a file that keeps the players between runs; none by default).
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Web;

public static class GameServer
{
    // A 1 x 1 transparent PNG.
    private static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=");
    private static readonly string DataFile = Environment.GetEnvironmentVariable("GAME_SERVER_DATA");
    private static Dictionary<string, Dictionary<string, string>> _players = new Dictionary<string, Dictionary<string, string>>();

    public static void Main()
    {
        string port = Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "5380";
        if (!string.IsNullOrEmpty(DataFile) && File.Exists(DataFile))
        {
            _players = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(DataFile));
        }
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Console.WriteLine("[game-server] listening on http://127.0.0.1:" + port);
        while (true)
        {
            var context = listener.GetContext();
            try
            {
                Answer(context.Request, context.Response);
                context.Response.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine("[game-server] " + e.Message);
                context.Response.Abort();
            }
        }
    }

    private static void Answer(HttpListenerRequest request, HttpListenerResponse response)
    {
        string path = request.Url.AbsolutePath;
        var form = HttpUtility.ParseQueryString(new StreamReader(request.InputStream).ReadToEnd());
        Console.WriteLine("[game-server] " + request.HttpMethod + " " + path + (form.Count > 0 ? " " + HttpUtility.UrlDecode(form.ToString()) : string.Empty));
        if (path.EndsWith("/updateInfo.php"))
        {
            var player = form.AllKeys.Where(k => k != null && k.StartsWith("data[")).ToDictionary(k => k.Substring(5, k.Length - 6), k => form[k]);
            string id = player.GetValueOrDefault("id_facebook");
            if (string.IsNullOrEmpty(id))
            {
                response.StatusCode = 400;
                return;
            }
            _players[id] = player;
            if (!string.IsNullOrEmpty(DataFile))
            {
                File.WriteAllText(DataFile, JsonSerializer.Serialize(_players));
            }
            Write(response, "application/json", "{\"status\":1}");
        }
        else if (path.EndsWith("/getRankTable.php"))
        {
            string country = form["data[country]"];
            int limit = int.TryParse(form["data[limit]"], out int n) ? n : int.MaxValue;
            var rows = _players.Values
                .Where(p => string.IsNullOrEmpty(country) || string.Equals(p.GetValueOrDefault("country"), country, StringComparison.OrdinalIgnoreCase))
                .OrderByDescending(p => int.TryParse(p.GetValueOrDefault("level"), out int level) ? level : 0)
                .Take(limit);
            var data = new JsonArray(rows.Select(Row).ToArray());
            Write(response, "application/json", new JsonObject { ["data"] = data }.ToJsonString());
        }
        else if (path.StartsWith("/json"))
        {
            // Every caller gets this one country code, where a real IP-to-country lookup answers
            // by the caller's address.
            string code = Environment.GetEnvironmentVariable("GAME_SERVER_COUNTRY") ?? "US";
            Write(response, "application/json", new JsonObject { ["status"] = "success", ["countryCode"] = code }.ToJsonString());
        }
        else if (path.EndsWith(".png"))
        {
            // Any .png path answers with the same blank image, so flags and avatars draw as
            // nothing, unlike the real images.
            response.ContentType = "image/png";
            response.OutputStream.Write(BlankPng);
        }
        else
        {
            response.StatusCode = 404;
        }
    }

    /// <summary>A stored player as a table row: whole numbers (as written) as numbers, the rest as text.</summary>
    private static JsonNode Row(Dictionary<string, string> player)
    {
        var row = new JsonObject();
        foreach (var field in player)
        {
            row[field.Key] = long.TryParse(field.Value, out long number) && number.ToString() == field.Value ? JsonValue.Create(number) : JsonValue.Create(field.Value);
        }
        return row;
    }

    private static void Write(HttpListenerResponse response, string type, string text)
    {
        response.ContentType = type;
        response.OutputStream.Write(Encoding.UTF8.GetBytes(text));
    }
}
