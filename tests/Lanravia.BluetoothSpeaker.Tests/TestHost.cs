using Lanravia;
using Lanravia.MySystemData;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Web.Http;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lanravia.BluetoothSpeaker.Tests
{
    /// <summary>
    /// The start's HttpConfiguration on a fresh SQLite file, reached through an in-memory HttpClient.
    /// </summary>
    public static class TestHost
    {
        public const string Admin = "admin-token-all";
        public const string ListAdmin = "admin-token-list";
        private static readonly Lazy<HttpClient> client = new Lazy<HttpClient>(() =>
        {
            WebConfigManager.GetConfigByCache().DatabasePath = Path.Combine(Path.GetTempPath(), "bluetoothspeaker-test-" + Guid.NewGuid().ToString("N") + ".db");
            MySystemDataServiceInit.Init();
            var config = new HttpConfiguration { IncludeErrorDetailPolicy = IncludeErrorDetailPolicy.Always };
            Program.Register(config);
            return new HttpClient(new HttpServer(config));
        });

        public static HttpClient Client => client.Value;

        public static JObject Send(HttpMethod method, string url, string token, IDictionary<string, string> form = null, string userAgent = null, string ip = null)
        {
            var request = new HttpRequestMessage(method, "http://localhost" + url);
            if (form != null) request.Content = new FormUrlEncodedContent(form);
            if (token != null) request.Headers.Add("X-Admin-Token", token);
            if (userAgent != null) request.Headers.TryAddWithoutValidation("User-Agent", userAgent);
            if (ip != null) request.Headers.Add("X-Forwarded-For", ip);
            var response = Client.SendAsync(request).Result;
            return JObject.Parse(response.Content.ReadAsStringAsync().Result);
        }

        /// <summary>POST to an admin action of BluetoothSpeaker_ApiManager.</summary>
        public static JObject Post(string action, IDictionary<string, string> form, string token = Admin, string query = "webId=1")
        {
            return Send(HttpMethod.Post, "/api/BluetoothSpeaker_ApiManager/" + action + "?" + query, token, form ?? new Dictionary<string, string>());
        }
    }
}
