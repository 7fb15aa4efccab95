/*
 * Runs the program's Web API configuration in memory on a SQLite file in the temp directory, and
 * gives the tests helpers to build forms, send requests and check results. The first use of
 * TestHost gives it a fresh database through the static constructor. The HttpClient is built once,
 * lazily, on the first request and then reused. All tests share this one database path, cache and
 * client, so test parallelization is switched off for the assembly. UseFreshDatabase swaps the
 * database for everything that runs after it. Requests go through an HttpServer handler without a
 * network socket, and each response body is parsed as a JSON object.
 */
using Lanravia.MySystemData;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Web.Http;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lanravia.BluetoothSpeaker.Tests
{
    /// <summary>
    /// The start's HttpConfiguration (Program.Register) on a fresh SQLite file, reached through an in-memory HttpClient.
    /// </summary>
    public static class TestHost
    {
        /// <summary>
        /// Sent as the X-Admin-Token header; Post uses it by default.
        /// </summary>
        public const string Admin = "admin-token-all";
        public const string ListAdmin = "admin-token-list";
        /// <summary>
        /// Builds the HttpConfiguration through Program.Register once, and always includes error
        /// details so that failing actions return readable bodies.
        /// </summary>
        private static readonly Lazy<HttpClient> client = new Lazy<HttpClient>(() =>
        {
            var config = new HttpConfiguration { IncludeErrorDetailPolicy = IncludeErrorDetailPolicy.Always };
            Program.Register(config);
            return new HttpClient(new HttpServer(config));
        });

        /// <summary>
        /// Ensures that the database path points at a new file before any test sends a request.
        /// </summary>
        static TestHost()
        {
            UseFreshDatabase();
        }

        public static HttpClient Client => client.Value;

        public static string DatabasePath => WebConfigManager.GetConfigByCache().DatabasePath;

        /// <summary>A new database file with the tables made by the start, and no cached values.</summary>
        public static void UseFreshDatabase()
        {
            // Points the shared configuration at a new temp file, named with a GUID so that runs
            // never reuse a file; later reads of DatabasePath see it as well.
            WebConfigManager.GetConfigByCache().DatabasePath = Path.Combine(Path.GetTempPath(), "bluetoothspeaker-test-" + Guid.NewGuid().ToString("N") + ".db");
            // Creates the tables in the new file before any request reaches it.
            MySystemDataServiceInit.Init();
            CacheHelper.RemoveStart("");
        }

        /// <summary>
        /// Appends the first 8 hex digits of a new GUID, so each test's rows can be told apart in
        /// the shared database.
        /// </summary>
        public static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

        public static Dictionary<string, string> Form(params string[] pairs)
        {
            var form = new Dictionary<string, string>();
            // Reads the arguments as key/value pairs; a repeated key keeps its last value, and an
            // odd count throws on the missing value.
            for (int i = 0; i < pairs.Length; i += 2) form[pairs[i]] = pairs[i + 1];
            return form;
        }

        /// <summary>
        /// Sends one request and blocks on the result; the body must be a JSON object or
        /// JObject.Parse throws.
        /// </summary>
        public static JObject Send(HttpMethod method, string url, string token, Dictionary<string, string> form = null, string userAgent = null, string ip = null)
        {
            var request = new HttpRequestMessage(method, "http://localhost" + url);
            if (form != null) request.Content = new FormUrlEncodedContent(form);
            // The token is added only when given, so passing null tests requests that carry no
            // admin token.
            if (token != null) request.Headers.Add("X-Admin-Token", token);
            // TryAddWithoutValidation accepts any User-Agent text, including browser strings that
            // the typed header parser could reject.
            if (userAgent != null) request.Headers.TryAddWithoutValidation("User-Agent", userAgent);
            // The client IP that the recorded visit gets comes from X-Forwarded-For, which lets
            // the tests choose an address.
            if (ip != null) request.Headers.Add("X-Forwarded-For", ip);
            return JObject.Parse(Client.SendAsync(request).Result.Content.ReadAsStringAsync().Result);
        }

        /// <summary>POST to an admin action of BluetoothSpeaker_ApiManager with a form body.</summary>
        public static JObject Post(string action, Dictionary<string, string> form, string token = Admin, string webId = "1", string ip = null)
        {
            // webId goes into the query string, so a test can pass an unknown site ID to check the
            // missing-site error.
            return Send(HttpMethod.Post, "/api/BluetoothSpeaker_ApiManager/" + action + "?webId=" + webId, token, form, ip: ip);
        }

        /// <summary>
        /// The whole result is passed as the assertion message, so a failure shows the server's
        /// reply.
        /// </summary>
        public static void AssertSuccess(JObject result) => Assert.True((bool)result["success"], result.ToString());

        public static void AssertFailure(JObject result, string message)
        {
            Assert.False((bool)result["success"], result.ToString());
            // A failing action must also report exactly this user-facing message.
            Assert.Equal(message, (string)result["showMessage"]);
        }

        /// <summary>Waits (at most 10 s) for work done in the background.</summary>
        public static T WaitFor<T>(Func<T> get) where T : class
        {
            // Polls get every 50 ms until it returns a non-null value or 10 seconds pass; after a
            // timeout it returns null and leaves the assertion to the caller.
            var watch = Stopwatch.StartNew();
            T value;
            while ((value = get()) == null && watch.Elapsed < TimeSpan.FromSeconds(10)) Thread.Sleep(50);
            return value;
        }
    }
}
