// Stand-in for the game's online server (player files, lives, diamonds, power-ups, chapters, plays, rankings):
// a small HTTP server on 127.0.0.1 keeping one JSON file a player under <data folder>/players. Every operation is a
// POST of form fields to <Url>/<operation>; the starting values come from server_data.json (embedded, or one in the
// data folder). Player operations carry ID and AccessToken; a wrong pair gets HTTP 403. A refused move (too few
// diamonds...) answers 200 with the unchanged file and an "error" text. Dates are UTC "yyyy-MM-ddTHH:mm:ss".
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

namespace GameServer
{
    public sealed class GameServerHost : IDisposable
    {
        const string DateFormat = "yyyy-MM-ddTHH:mm:ss";
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static readonly int[] ChapterGates = { 11, 21, 31, 41, 50 };
        static readonly string[] ChapterSpans = { "Chapter2UnlockTimeSpan", "Chapter3UnlockTimeSpan", "Chapter4UnlockTimeSpan", "Chapter5UnlockTimeSpan", "CastleUnlockTimeSpan" };

        readonly HttpListener listener = new HttpListener();
        readonly JsonObject data;
        readonly string players;
        readonly object gate = new object();

        public string Url { get; }
        public string DataFolder { get; }
        /// <summary>The server's clock (UTC); a test may move it to let time pass.</summary>
        public Func<DateTime> Clock { get; set; } = () => DateTime.UtcNow;

        sealed class Refusal : Exception { public readonly int Code; public Refusal(int code, string message) : base(message) { Code = code; } }

        GameServerHost(string dataFolder, int port)
        {
            DataFolder = Path.GetFullPath(dataFolder);
            players = Path.Combine(DataFolder, "players");
            Directory.CreateDirectory(players);
            string own = Path.Combine(DataFolder, "server_data.json");
            using (Stream s = File.Exists(own) ? File.OpenRead(own) : typeof(GameServerHost).Assembly.GetManifestResourceStream("GameServer.server_data.json")
                ?? File.OpenRead(Path.Combine(AppContext.BaseDirectory, "server_data.json")))
                data = JsonNode.Parse(s).AsObject();
            Url = "http://127.0.0.1:" + port + "/TheEgg";
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "GameServer" }.Start();
        }

        public static GameServerHost Start(string dataFolder, int port = 0)
        {
            for (int attempt = 0; ; attempt++)
            {
                int p = port;
                if (p == 0) { var t = new TcpListener(IPAddress.Loopback, 0); t.Start(); p = ((IPEndPoint)t.LocalEndpoint).Port; t.Stop(); }
                try { return new GameServerHost(dataFolder, p); }
                catch (HttpListenerException) when (port == 0 && attempt < 5) { }
            }
        }

        public void Stop() { if (listener.IsListening) listener.Stop(); listener.Close(); }
        public void Dispose() => Stop();

        void Serve()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); } catch (Exception) { return; }
                int code = 200;
                byte[] body;
                string path = ctx.Request.Url.AbsolutePath;
                path = path.Length > 8 ? path.Substring(8).Trim('/') : "";
                try
                {
                    if (ctx.Request.HttpMethod == "GET" && path.StartsWith("Files/"))
                    {
                        GameServerFiles.Make(DataFolder, data["ServerDetails"], Path.GetFileName(path));
                        body = File.ReadAllBytes(Path.Combine(DataFolder, "Files", Path.GetFileName(path)));
                    }
                    else
                    {
                        using var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8);
                        NameValueCollection form = HttpUtility.ParseQueryString(reader.ReadToEnd());
                        lock (gate) body = Encoding.UTF8.GetBytes(Handle(path, form, Clock()));
                    }
                }
                catch (Refusal r) { code = r.Code; body = Error(r.Message); }
                catch (IOException e) when (e is FileNotFoundException || e is DirectoryNotFoundException) { code = 404; body = Error("Not found."); }
                catch (Exception e) { code = 500; body = Error(e.Message); }
                try
                {
                    ctx.Response.StatusCode = code;
                    ctx.Response.ContentType = path.StartsWith("Files/") && code == 200 ? "application/octet-stream" : "application/json; charset=utf-8";
                    ctx.Response.OutputStream.Write(body);
                    ctx.Response.Close();
                }
                catch (Exception) { }
            }
        }

        static byte[] Error(string message) => Encoding.UTF8.GetBytes(new JsonObject { ["error"] = message }.ToJsonString());

        string Handle(string op, NameValueCollection form, DateTime now)
        {
            switch (op)
            {
                case "server_details":
                    JsonObject d = (JsonObject)data["ServerDetails"].DeepClone();
                    d["serverDateTime"] = D(now);
                    return d.ToJsonString().Replace("{Url}", Url);
                case "create_file": return Reply(Create(form, now), null, null);
                case "search_temp_file":
                    string unique = Need(form, "UniqueID");
                    return Newest(f => S(f, "UniqueID") == unique && S(f, "IsItGoogleFile") != "1");
                case "google_file":
                    string google = GoogleId(Need(form, "IdToken"));
                    return Newest(f => S(f, "GoogleID") == google && S(f, "IsItGoogleFile") == "1");
                case "grant_reward": return GrantReward(form);
            }
            Func<JsonObject, string> operation = op switch
            {
                "load_file" => f => Login(f, form, now),
                "file_operation" => f => FileOperation(f, Need(form, "Operation"), form["Data"] ?? "", now),
                "lives" => f => Lives(f, Need(form, "Operation"), now),
                "extras" => f => Extras(f, Need(form, "Operation"), Need(form, "Item")),
                "unlock_chapter" => f => UnlockChapter(f, now),
                "close_play" => f => ClosePlay(f, form, now),
                "verify_purchase" => f => VerifyPurchase(f, Need(form, "Json"), form["Signature"] ?? "", now),
                "rankings" => f => null,
                _ => throw new Refusal(404, "Unknown operation: " + op)
            };
            JsonObject file = Authorize(form);
            Recover(file, now);
            string error = operation(file);
            Recover(file, now);
            Save(file);
            return Reply(file, error, op == "rankings" ? Rankings(file) : null);
        }

        // ---------- storage ----------
        JsonObject C => data["Constants"].AsObject();
        int MaxLives => (int)data["MaxLives"];
        int LevelCount => data["MatchTimes"].AsArray().Count;
        string PathOf(string id) => Path.Combine(players, id + ".json");
        void Save(JsonObject f) => File.WriteAllText(PathOf(S(f, "ID")), f.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
        IEnumerable<JsonObject> Files() => Directory.GetFiles(players, "*.json").Select(p => JsonNode.Parse(File.ReadAllText(p)).AsObject());

        JsonObject Authorize(NameValueCollection form)
        {
            string id = form["ID"] ?? "";
            if (id.Length == 0 || !id.All(char.IsAsciiHexDigit) || !File.Exists(PathOf(id))) throw new Refusal(403, "Unknown player file.");
            JsonObject f = JsonNode.Parse(File.ReadAllText(PathOf(id))).AsObject();
            if (S(f, "AccessToken") != form["AccessToken"]) throw new Refusal(403, "Wrong access token.");
            return f;
        }

        string Reply(JsonObject f, string error, JsonObject rankings)
        {
            JsonObject r = (JsonObject)f.DeepClone();
            r.Remove("Logs");
            r["Constants"] = C.DeepClone();
            r["HelpTag"] = S(data["ServerDetails"], "HelpTag");
            if (rankings != null) r["Rankings"] = rankings;
            if (error != null) r["error"] = error;
            return r.ToJsonString();
        }

        string Newest(Func<JsonObject, bool> match)
        {
            JsonObject f = Files().Where(match).OrderBy(x => S(x, "CreationDateTime"), StringComparer.Ordinal).LastOrDefault();
            return f == null ? new JsonObject { ["error"] = "No file found." }.ToJsonString() : Reply(f, null, null);
        }

        // The sign-in stand-in's id token carries the account id after its last ':' (or is the id itself).
        static string GoogleId(string idToken) => idToken.Substring(idToken.LastIndexOf(':') + 1);

        JsonObject Create(NameValueCollection form, DateTime now)
        {
            string name = Need(form, "PlayerName");
            if (name.Length <= 3) throw new Refusal(400, "Name is too short!");
            bool google = form["Destination"] == "Google";
            string id = Guid.NewGuid().ToString("N");
            var f = new JsonObject
            {
                ["ID"] = id, ["UniqueID"] = form["UniqueID"] ?? "", ["GoogleID"] = google ? GoogleId(Need(form, "IdToken")) : "",
                ["CreationDateTime"] = D(now), ["Latest_UnlockedLevel"] = "1", ["Latest_UnlockedChapter"] = "1",
                ["Overall_Score"] = "0", ["Overall_Stars"] = "0", ["PlayerName"] = name, ["RemainingLives"] = MaxLives.ToString(Inv),
                ["Latest_LostLife_DateTime"] = "", ["Lives_Recovery_StartDateTime"] = "", ["Lives_RecoverySwitch"] = "0",
                ["Diamonds"] = "0", ["ChapterLocking_Enabled"] = "1", ["TotalPlayedTime"] = "0", ["IsOnline"] = "1",
                ["totalRecoveryTimeInSeconds"] = "0", ["IsItGoogleFile"] = google ? "1" : "0",
                ["CountryCode"] = form["CountryCode"] ?? S(data, "DefaultCountryCode"),
                ["AccessToken"] = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)), ["ReferenceID"] = id.Substring(0, 8).ToUpperInvariant(),
                ["Extras"] = new JsonObject { ["TimeSlowers"] = "0", ["PathShowers"] = "0" },
                ["LevelDetails"] = new JsonObject
                {
                    ["Level"] = new JsonArray(data["MatchTimes"].AsArray().Select(m => (JsonNode)new JsonObject
                    { ["Score"] = "0", ["Stars"] = "0", ["MatchTime"] = m.ToString(), ["FirstCompletion_DateTime"] = "" }).ToArray())
                },
                ["TempLevel"] = new JsonObject { ["Score"] = "0", ["Stars"] = "0", ["Status"] = "" },
                ["ReturnLevel"] = new JsonObject { ["Index"] = "0", ["Stars"] = "0", ["Score"] = "0", ["FirstCompletion_DateTime"] = "" },
                ["FileLog"] = new JsonObject
                {
                    ["LastLoginDateTime"] = D(now), ["FileStatus"] = "Active", ["numOfPurchases"] = "0",
                    ["RateGame"] = new JsonObject { ["Status"] = "0", ["LastRequestDateTime"] = "", ["Counter"] = "0" }
                },
                ["latestRewardDetails"] = new JsonObject { ["Index"] = "0", ["Reward"] = "0", ["ItemName"] = "" }
            };
            Merge(f, data["NewPlayer"].AsObject());
            Save(f);
            return f;
        }

        static void Merge(JsonObject to, JsonObject from)
        {
            foreach (var kv in from)
                if (kv.Value is JsonObject o && to[kv.Key] is JsonObject t) Merge(t, o);
                else to[kv.Key] = kv.Value?.DeepClone();
        }

        // ---------- operations on a player file (null = done, else the reason it was refused) ----------
        string Login(JsonObject f, NameValueCollection form, DateTime now)
        {
            f["FileLog"]["LastLoginDateTime"] = D(now);
            if (S(f, "IsItGoogleFile") == "1" && !string.IsNullOrEmpty(form["UniqueID"])) f["UniqueID"] = form["UniqueID"];
            return null;
        }

        string FileOperation(JsonObject f, string op, string json, DateTime now)
        {
            JsonNode rate = f["FileLog"]["RateGame"];
            switch (op)
            {
                case "AddFreeEgg":
                    if (I(f, "RemainingLives") >= MaxLives) return "Lives are full.";
                    Set(f, "RemainingLives", I(f, "RemainingLives") + 1);
                    return null;
                case "GetLatestRewardDetails": return null;
                case "RegisterPlayRequest":
                    int level = int.TryParse(S(json.Length > 0 ? JsonNode.Parse(json) : null, "LevelNum"), out int n) ? n : 0;
                    int chapter = level == LevelCount ? ChapterGates.Length + 1 : (level - 1) / 10 + 1;
                    if (level < 1 || level > LevelCount || level > I(f, "Latest_UnlockedLevel")
                        || (S(f, "ChapterLocking_Enabled") == "1" && chapter > I(f, "Latest_UnlockedChapter")))
                        return "Level " + level + " is locked.";
                    f["PlayRequest"] = new JsonObject { ["LevelNum"] = level.ToString(Inv), ["StartDateTime"] = D(now) };
                    f["TempLevel"] = new JsonObject { ["Score"] = "0", ["Stars"] = "0", ["Status"] = "Playing" };
                    return null;
                case "RateGame":
                    rate["Status"] = "1";
                    rate["LastRequestDateTime"] = D(now);
                    return null;
                case "LogRateAttempt":
                    rate["LastRequestDateTime"] = D(now);
                    Set(rate, "Counter", I(rate, "Counter") + 1);
                    return null;
                case "LogInstallReferrer": case "RegisterFirebaseToken": case "LogDynamicLink": case "LogDeviceDetails":
                    JsonObject logs = f["Logs"] as JsonObject ?? (JsonObject)(f["Logs"] = new JsonObject());
                    logs[op] = json.Length > 0 ? JsonNode.Parse(json) : "";
                    logs[op + "_DateTime"] = D(now);
                    return null;
            }
            throw new Refusal(400, "Unknown file operation: " + op);
        }

        // Lives come back one per MinutesToRecoverALife from Lives_Recovery_StartDateTime while fewer than MaxLives.
        void Recover(JsonObject f, DateTime now)
        {
            int lives = I(f, "RemainingLives"), per = 60 * I(C, "MinutesToRecoverALife");
            if (lives < MaxLives)
            {
                if (S(f, "Lives_RecoverySwitch") != "1" || !TryDate(S(f, "Lives_Recovery_StartDateTime"), out DateTime start))
                {
                    start = now;
                    f["Lives_RecoverySwitch"] = "1";
                }
                int gained = (int)Math.Min(MaxLives - lives, Math.Max(0, (now - start).TotalSeconds) / per);
                lives += gained;
                start = start.AddSeconds(gained * per);
                Set(f, "RemainingLives", lives);
                f["Lives_Recovery_StartDateTime"] = D(start);
                Set(f, "totalRecoveryTimeInSeconds", (MaxLives - lives) * per - (int)(now - start).TotalSeconds);
            }
            if (lives >= MaxLives)
            {
                f["Lives_RecoverySwitch"] = "0";
                f["Lives_Recovery_StartDateTime"] = "";
                f["totalRecoveryTimeInSeconds"] = "0";
            }
        }

        string Lives(JsonObject f, string op, DateTime now)
        {
            int lives = I(f, "RemainingLives"), diamonds = I(f, "Diamonds");
            switch (op)
            {
                case "AddLives": return null;
                case "LoseLife":
                    if (lives <= 0) return "No lives left.";
                    Set(f, "RemainingLives", lives - 1);
                    f["Latest_LostLife_DateTime"] = D(now);
                    return null;
                case "BuyNextLife": case "BuyRemainingLives":
                    if (lives >= MaxLives) return "Lives are full.";
                    int total = I(f, "totalRecoveryTimeInSeconds"), per = 60 * I(C, "MinutesToRecoverALife");
                    int cost = Math.Max(1, (int)((op == "BuyNextLife" ? total % per : total) / F(C, "Lives_CalculationReferenceValue")));
                    if (total == per) cost = 14;
                    if (diamonds < cost) return "You need " + (cost - diamonds) + " more Diamonds.";
                    Set(f, "Diamonds", diamonds - cost);
                    Set(f, "RemainingLives", op == "BuyNextLife" ? lives + 1 : MaxLives);
                    f["Lives_Recovery_StartDateTime"] = D(now);
                    return null;
            }
            throw new Refusal(400, "Unknown lives operation: " + op);
        }

        string Extras(JsonObject f, string op, string item)
        {
            JsonNode extras = f["Extras"];
            int diamonds = I(f, "Diamonds");
            if (op == "Consume" && (item == "TimeSlower" || item == "PathShower"))
            {
                string key = item + "s";
                if (I(extras, key) <= 0) return "No " + key + " left.";
                Set(extras, key, I(extras, key) - 1);
                return null;
            }
            string[] parts = item.Split("_Bundle_");
            string bundle = parts.Length == 2 ? "PowerUps_" + parts[0] + "_" + parts[1] : "";
            if (op != "Buy" || I(C, bundle + "_Count") <= 0) throw new Refusal(400, "Unknown extras operation: " + op + " " + item);
            int cost = I(C, bundle + "_CostInDiamonds");
            if (diamonds < cost) return "You need " + (cost - diamonds) + " more Diamonds.";
            Set(f, "Diamonds", diamonds - cost);
            Set(extras, parts[0], I(extras, parts[0]) + I(C, bundle + "_Count"));
            return null;
        }

        // The chapter after a boss level opens its wait from the boss level's first completion; before the
        // wait ends it costs one diamond per ChapterUnlock_CalculationReferenceValue seconds left, after it nothing.
        string UnlockChapter(JsonObject f, DateTime now)
        {
            int gate = Array.IndexOf(ChapterGates, I(f, "Latest_UnlockedLevel")), diamonds = I(f, "Diamonds");
            if (gate < 0 || I(f, "Latest_UnlockedChapter") != gate + 1) return "There is no chapter to unlock.";
            if (!TryDate(S(Level(f, ChapterGates[gate] - 1), "FirstCompletion_DateTime"), out DateTime first)) return "Complete the chapter first.";
            double left = (first.AddSeconds(I(C, ChapterSpans[gate])) - now).TotalSeconds;
            int cost = left <= 0 ? 0 : Math.Max(1, (int)Math.Floor(left / F(C, "ChapterUnlock_CalculationReferenceValue")));
            if (diamonds < cost) return "You need " + (cost - diamonds) + " more Diamonds.";
            Set(f, "Diamonds", diamonds - cost);
            Set(f, "Latest_UnlockedChapter", gate + 2);
            return null;
        }

        // Score and stars from the time left of the registered play: the client's count within 0..match time (without
        // one, the match time less the time since the play was registered).
        string ClosePlay(JsonObject f, NameValueCollection form, DateTime now)
        {
            if (f["PlayRequest"] is not JsonObject play) return "No play to close.";
            int level = I(play, "LevelNum");
            if (form["LevelNum"] != null && form["LevelNum"] != level.ToString(Inv)) return "No play of level " + form["LevelNum"] + " to close.";
            f.Remove("PlayRequest");
            TryDate(S(play, "StartDateTime"), out DateTime start);
            JsonNode record = Level(f, level);
            double match = I(record, "MatchTime") * 60, played = Math.Max(0, (now - start).TotalSeconds), left = match - played;
            if (double.TryParse(form["RemainingSeconds"], NumberStyles.Float, Inv, out double sent)) left = Math.Min(match, sent);
            double percent = Math.Max(0, left) / match * 100;
            int stars = percent < 25 ? 1 : percent < 50 ? 2 : 3, score = (int)Math.Round(percent * 10);
            if (stars == 1) score = score < 30 ? 30 : score > 210 ? 250 : score;
            else if (stars == 2 && score > 470) score = 500;
            else if (stars == 3 && score > 970) score = 1000;
            f["TempLevel"] = new JsonObject { ["Score"] = score.ToString(Inv), ["Stars"] = stars.ToString(Inv), ["Status"] = "Winning" };
            Set(record, "Stars", Math.Max(stars, I(record, "Stars")));
            Set(record, "Score", Math.Max(score, I(record, "Score")));
            if (!TryDate(S(record, "FirstCompletion_DateTime"), out _)) record["FirstCompletion_DateTime"] = D(now);
            if (level < LevelCount && level + 1 > I(f, "Latest_UnlockedLevel")) Set(f, "Latest_UnlockedLevel", level + 1);
            JsonArray levels = f["LevelDetails"]["Level"].AsArray();
            Set(f, "Overall_Score", levels.Sum(l => I(l, "Score")));
            Set(f, "Overall_Stars", levels.Sum(l => I(l, "Stars")));
            Set(f, "TotalPlayedTime", I(f, "TotalPlayedTime") + (int)played);
            return null;
        }

        JsonObject Rankings(JsonObject f)
        {
            var all = Files().OrderByDescending(x => I(x, "Overall_Score")).ThenByDescending(x => I(x, "Overall_Stars"))
                .ThenBy(x => S(x, "CreationDateTime"), StringComparer.Ordinal).ToList();
            var local = all.Where(x => S(x, "CountryCode") == S(f, "CountryCode")).ToList();
            JsonNode Row(JsonObject x, int rank) => new JsonObject
            {
                ["Rank"] = rank.ToString(Inv), ["PlayerName"] = S(x, "PlayerName"), ["Overall_Score"] = S(x, "Overall_Score"),
                ["Overall_Stars"] = S(x, "Overall_Stars"), ["CountryCode"] = S(x, "CountryCode")
            };
            JsonArray Top(List<JsonObject> list) => new JsonArray(list.Take(50).Select((x, i) => Row(x, i + 1)).ToArray());
            JsonArray Own(List<JsonObject> list) => new JsonArray(Row(f, list.FindIndex(x => S(x, "ID") == S(f, "ID")) + 1));
            return new JsonObject { ["Local"] = Top(local), ["Worldwide"] = Top(all), ["Player"] = new JsonObject { ["Local"] = Own(local), ["Worldwide"] = Own(all) } };
        }

        // Called by the ad network's stand-in when a rewarded video was watched (UserId = the player's ID or ReferenceID).
        string GrantReward(NameValueCollection form)
        {
            string user = Need(form, "UserId");
            if (!int.TryParse(Need(form, "Reward"), NumberStyles.None, Inv, out int reward)) throw new Refusal(400, "Bad reward.");
            JsonObject f = Files().FirstOrDefault(x => S(x, "ID") == user || S(x, "ReferenceID") == user) ?? throw new Refusal(404, "Unknown player.");
            JsonNode details = f["latestRewardDetails"];
            Set(f, "Diamonds", I(f, "Diamonds") + reward);
            Set(details, "Index", I(details, "Index") + 1);
            Set(details, "Reward", reward);
            details["ItemName"] = form["ItemName"] ?? "Diamonds";
            Save(f);
            return details.ToJsonString();
        }

        // A store purchase, from the receipt's data signed with the app's licence key: credited when purchased (state 0),
        // once per purchase token over all files, with the product's diamonds and power-ups; kept in the file's logs.
        string VerifyPurchase(JsonObject f, string json, string signature, DateTime now)
        {
            JsonNode p;
            using RSA key = RSA.Create();
            key.ImportSubjectPublicKeyInfo(UnityEngine.Purchasing.GooglePlayStore.PublicKey, out _);
            try { if (!key.VerifyData(Encoding.UTF8.GetBytes(json), Convert.FromBase64String(signature), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1)) return "Purchase not verified."; p = JsonNode.Parse(json); }
            catch (Exception e) when (e is FormatException || e is JsonException) { return "Purchase not verified."; }
            string token = S(p, "purchaseToken"), product = S(p, "productId");
            string id = C.Select(kv => kv.Key).FirstOrDefault(k => (k.StartsWith("Diamonds_") || k.StartsWith("Packages_")) && k.EndsWith("_ID") && S(C, k) == product);
            if (id == null || S(p, "purchaseState") != "0" || token.Length == 0) return "Purchase not verified.";
            if (Files().Append(f).Any(x => (x["Logs"]?["Purchases"] as JsonArray)?.Any(b => S(b, "purchaseToken") == token) == true)) return "Purchase already credited.";
            string item = id.Substring(0, id.Length - 3);
            Set(f, "Diamonds", I(f, "Diamonds") + I(C, item + "_Diamonds"));
            foreach (string power in new[] { "TimeSlowers", "PathShowers" }) Set(f["Extras"], power, I(f["Extras"], power) + I(C, item + "_" + power));
            Set(f["FileLog"], "numOfPurchases", I(f["FileLog"], "numOfPurchases") + 1);
            JsonObject logs = f["Logs"] as JsonObject ?? (JsonObject)(f["Logs"] = new JsonObject());
            JsonArray bought = logs["Purchases"] as JsonArray ?? (JsonArray)(logs["Purchases"] = new JsonArray());
            bought.Add(new JsonObject { ["orderId"] = S(p, "orderId"), ["productId"] = product, ["purchaseToken"] = token, ["DateTime"] = D(now) });
            return null;
        }

        // ---------- helpers ----------
        static JsonNode Level(JsonObject f, int number) => f["LevelDetails"]["Level"][number - 1];
        static string Need(NameValueCollection form, string key) => form[key] ?? throw new Refusal(400, "Missing field: " + key);
        static string S(JsonNode o, string key) => o?[key] is JsonValue v ? v.ToString() : "";
        static int I(JsonNode o, string key) => int.TryParse(S(o, key), NumberStyles.Integer, Inv, out int v) ? v : 0;
        static float F(JsonNode o, string key) => float.Parse(S(o, key), Inv);
        static void Set(JsonNode o, string key, int value) => o[key] = value.ToString(Inv);
        static string D(DateTime t) => t.ToString(DateFormat, Inv);
        static bool TryDate(string s, out DateTime t) => DateTime.TryParseExact(s, DateFormat, Inv, DateTimeStyles.None, out t);
    }
}
