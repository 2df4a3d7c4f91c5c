// Stand-in for the app's backend API server (not available here): starts an ASP.NET Core server on 127.0.0.1,
// takes every `POST /api/{prefix}/{method}` that GenericService sends and answers with the envelope
// {Status, Message, Result}, computed from the request and the in-memory state (ApiState).
using System.Net;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;

namespace ApiServer
{
    public static class ApiServerHost
    {
        #region Fields

        private static WebApplication app;
        private static string seed;

        /// <summary>
        /// The live state; tests call State.MarkTopUpPaid(...) to stand in for the payment network.
        /// </summary>
        public static ApiState State { get; private set; }

        /// <summary>http://127.0.0.1:PORT</summary>
        public static string BaseAddress { get; private set; }

        /// <summary>The value for Constant.ApiServerUrl: http://127.0.0.1:PORT/api/{0}</summary>
        public static string ApiUrl => BaseAddress + "/api/{0}";

        internal static readonly JsonSerializerOptions Json = new JsonSerializerOptions
        {
            PropertyNamingPolicy = null,
            DefaultIgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull,
            Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        #endregion

        #region Start / Stop

        /// <summary>
        /// Starts the server on 127.0.0.1:port (0 = any free port), seeded from seed.json beside the assembly,
        /// and returns the format string to put into Constant.ApiServerUrl.
        /// </summary>
        public static string Start(int port = 0, string seedPath = null)
        {
            if (app != null)
            {
                return ApiUrl;
            }
            var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.ClearProviders();
            builder.WebHost.UseKestrel(o => o.Listen(IPAddress.Loopback, port));
            app = builder.Build();
            app.MapPost("/api/{**method}", Handle);
            app.MapGet("/files/{name}", GetFile);
            app.Start();
            var address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            BaseAddress = address.Replace("localhost", "127.0.0.1").TrimEnd('/');
            seed = seedPath ?? Path.Combine(AppContext.BaseDirectory, "seed.json");
            State = ApiState.Load(seed, BaseAddress);
            return ApiUrl;
        }

        /// <summary>Puts the state back to its seed, as a newly started server has it (each test starts from it).</summary>
        public static void Reseed() => State = ApiState.Load(seed, BaseAddress);

        /// <summary>Blocks until Ctrl+C or SIGTERM (the standalone program).</summary>
        public static void WaitForShutdown() => app?.WaitForShutdown();

        public static void Stop()
        {
            if (app != null)
            {
                app.StopAsync().GetAwaiter().GetResult();
                ((IDisposable)app).Dispose();
                app = null;
                State = null;
            }
        }

        #endregion

        #region Request handling

        private static async Task Handle(HttpContext context)
        {
            JsonObject reply;
            try
            {
                var raw = context.Request.Path.Value ?? "";
                raw = raw.Substring(raw.IndexOf("/api/", StringComparison.Ordinal) + 5);
                var (prefix, method) = Normalize(raw);
                JsonNode body = null;
                using (var reader = new StreamReader(context.Request.Body))
                {
                    var text = await reader.ReadToEndAsync();
                    if (!string.IsNullOrWhiteSpace(text))
                    {
                        body = JsonNode.Parse(text);
                    }
                }
                var req = new Req(prefix, method, body ?? new JsonObject(), context.Request.Headers.Authorization.ToString());
                lock (State)
                {
                    reply = Reply.Ok(Handlers.Dispatch(State, req), req.OkMessage);
                }
            }
            catch (Refuse r)
            {
                reply = Reply.Fail(r.Message);
            }
            catch (Exception ex) when (ex is JsonException || ex is FormatException || ex is InvalidOperationException)
            {
                reply = Reply.Fail("Invalid request: " + ex.Message);
            }
            context.Response.ContentType = "application/json";
            await context.Response.WriteAsync(reply.ToJsonString(Json));
        }

        /// <summary>
        /// "app_server/Login", "/app_server/GetServiceUrl", "/Pay" (empty prefix), or a full URL
        /// (PostPinelabData wraps the card-validation URL) whose last path part is the method.
        /// </summary>
        internal static (string prefix, string method) Normalize(string raw)
        {
            raw = Uri.UnescapeDataString(raw).Trim();
            var query = raw.IndexOf('?');
            if (query >= 0)
            {
                raw = raw.Substring(0, query);
            }
            if (raw.Contains(":/"))
            {
                return ("external", raw.TrimEnd('/').Split('/').Last());
            }
            raw = raw.Trim('/');
            var slash = raw.LastIndexOf('/');
            return slash < 0 ? ("", raw) : (raw.Substring(0, slash).Trim('/'), raw.Substring(slash + 1));
        }

        /// <summary>Report downloads and ad images handed out as URLs by the answers.</summary>
        private static IResult GetFile(string name)
        {
            lock (State)
            {
                return State.Files.TryGetValue(name, out var file)
                    ? Results.Bytes(file.Data, file.ContentType)
                    : Results.NotFound("No such file, or the report is not ready yet.");
            }
        }

        #endregion
    }

    /// <summary>A refusal: answered as Status 0 with this message and a null Result.</summary>
    public class Refuse : Exception
    {
        public Refuse(string message) : base(message) { }
    }

    internal static class Reply
    {
        public static JsonObject Ok(object result, string message) =>
            new JsonObject { ["Status"] = 1, ["Message"] = message ?? "Success", ["Result"] = ToNode(result) };

        public static JsonObject Fail(string message) =>
            new JsonObject { ["Status"] = 0, ["Message"] = message, ["Result"] = null };

        public static JsonNode ToNode(object value) => value switch
        {
            null => null,
            JsonNode node => node.DeepClone(),
            _ => JsonSerializer.SerializeToNode(value, value.GetType(), ApiServerHost.Json)
        };
    }

    /// <summary>
    /// One request: its prefix/method and its JSON body, read leniently because every screen names its
    /// wrapper and fields differently (case-insensitive, searched at any depth, the session object left out).
    /// </summary>
    public class Req
    {
        private static readonly string[] CredentialKeys =
        {
            "Credentials", "Credential", "CredentialValues", "UserCredential", "RequestCredentials", "requestObj",
            "dralatoKey", "customerHeader"
        };

        public Req(string prefix, string method, JsonNode body, string authorization)
        {
            Prefix = prefix;
            Method = method;
            Body = body;
            Authorization = authorization;
            Credential = FindCredential(body);
        }

        public string Prefix { get; }
        public string Method { get; }
        public JsonNode Body { get; }
        public string Authorization { get; }
        public JsonObject Credential { get; }

        /// <summary>Message sent with a successful answer (agent-inbox screens toast it).</summary>
        public string OkMessage { get; set; }

        public string SessionId => Credential == null ? null : Scalar(Get(Credential, "SessionId"));
        public string UserId => Credential == null ? null : Scalar(Get(Credential, "UserId"));

        #region Field lookup

        public JsonNode Node(params string[] names) => Find(Body, names);

        public string Str(params string[] names) => Scalar(Find(Body, names))?.Trim();

        public double Num(params string[] names) => ToDouble(Scalar(Find(Body, names)));

        public long Long(params string[] names) => (long)Num(names);

        /// <summary>Cash unless a pay-mode field says credit (1, true or "credit").</summary>
        public bool Credit(JsonNode scope = null)
        {
            var v = Scalar(Find(scope ?? Body, "IsCreditPayment", "IsCreditCardPayment", "payMode", "PaymentMode", "PaymentType"));
            return v != null && (v == "1" || v.Equals("true", StringComparison.OrdinalIgnoreCase) || v.Equals("credit", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Scalar values outside the session object in document order: the positional ItemRequest/CompleteRequest
        /// and PaymentValues wrappers carry their values this way.
        /// </summary>
        public List<string> Positional()
        {
            var list = new List<string>();
            void Walk(JsonNode n)
            {
                switch (n)
                {
                    case null: return;
                    case JsonObject o:
                        if (ReferenceEquals(o, Credential)) return;
                        foreach (var p in o) Walk(p.Value);
                        return;
                    case JsonArray a:
                        foreach (var i in a) Walk(i);
                        return;
                    default:
                        list.Add(Scalar(n));
                        return;
                }
            }
            Walk(Body);
            return list;
        }

        public static JsonNode Find(JsonNode root, params string[] names)
        {
            foreach (var name in names)
            {
                var found = FindOne(root, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static JsonNode FindOne(JsonNode n, string name)
        {
            if (n is JsonObject o)
            {
                if (IsCredential(o))
                {
                    return null;
                }
                var direct = Get(o, name);
                if (direct != null)
                {
                    return direct;
                }
                foreach (var p in o)
                {
                    var f = FindOne(p.Value, name);
                    if (f != null) return f;
                }
            }
            else if (n is JsonArray a)
            {
                foreach (var i in a)
                {
                    var f = FindOne(i, name);
                    if (f != null) return f;
                }
            }
            return null;
        }

        public static JsonNode Get(JsonObject o, string name) =>
            o.FirstOrDefault(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase)).Value;

        public static string Scalar(JsonNode n) => n is JsonValue v
            ? (v.TryGetValue<string>(out var s) ? s : v.ToJsonString())
            : n?.ToJsonString();

        public static double ToDouble(string s) =>
            double.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var d) ? d : 0;

        private static bool IsCredential(JsonObject o) => Get(o, "SessionId") != null;

        /// <summary>The session object under any wrapper name (or nested, as AEPS and the positional wrappers send it).</summary>
        private static JsonObject FindCredential(JsonNode body)
        {
            if (body is JsonObject top)
            {
                foreach (var key in CredentialKeys)
                {
                    if (Get(top, key) is JsonObject c && IsCredential(c)) return c;
                }
            }
            JsonObject Walk(JsonNode n)
            {
                if (n is JsonObject o)
                {
                    if (IsCredential(o)) return o;
                    foreach (var p in o) { var f = Walk(p.Value); if (f != null) return f; }
                }
                else if (n is JsonArray a)
                {
                    foreach (var i in a) { var f = Walk(i); if (f != null) return f; }
                }
                return null;
            }
            return Walk(body);
        }

        #endregion
    }
}
