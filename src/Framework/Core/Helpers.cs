/*
 * Provides process-wide utilities: a concurrent in-memory cache with get-or-create and prefix
 * eviction, clock and formatting wrappers, and a background runner that prints exceptions instead
 * of propagating them. It also covers HTML encoding, image markup, controller name constants, and
 * the site configuration. The configuration is loaded once from appsettings.json in the
 * application directory.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace Lanravia
{
    /// <summary>
    /// 内存缓存
    /// </summary>
    public static class CacheHelper
    {
        /// <summary>
        /// Static and unbounded: entries live until removed by prefix or until the process ends.
        /// </summary>
        private static readonly ConcurrentDictionary<string, object> cache = new ConcurrentDictionary<string, object>();

        public static object Get(string key)
        {
            object value;
            return cache.TryGetValue(key, out value) ? value : null;
        }

        public static void Set(string key, object value)
        {
            cache[key] = value;
        }

        public static T GetOrSet<T>(string key, Func<T> create)
        {
            var value = Get(key);
            // A stored value of another type counts as a miss and is overwritten by the newly
            // created value.
            if (value is T)
            {
                return (T)value;
            }
            var created = create();
            // Null results are not stored, so a factory that returns null runs again on every
            // call. Two concurrent first calls can each run the factory, and the later Set
            // replaces the earlier value.
            if (created != null)
            {
                Set(key, created);
            }
            return created;
        }

        public static void RemoveStart(string prefix)
        {
            // Keys returns a snapshot, so entries can be removed while iterating.
            foreach (var key in cache.Keys.Where(k => k.StartsWith(prefix)))
            {
                cache.TryRemove(key, out _);
            }
        }
    }

    public static class TimeHelper
    {
        public static DateTime Now
        {
            get { return DateTime.Now; }
        }

        /// <summary>
        /// Arguments are end then start; a start later than end gives a negative number.
        /// </summary>
        public static double DateDiffMilliseconds(DateTime end, DateTime start)
        {
            return (end - start).TotalMilliseconds;
        }

        public static string FormatTime(this DateTime time)
        {
            return time.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }

    public static class TaskHelper
    {
        /// <summary>
        /// 后台执行，异常写入控制台
        /// </summary>
        public static Task Run(Action action)
        {
            // An exception thrown by action is caught inside the task, so it does not fault the
            // returned task.
            return Task.Run(() =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                }
            });
        }
    }

    public static class EncodingHelper
    {
        public static string HtmlEncode(string value)
        {
            return WebUtility.HtmlEncode(value);
        }
    }

    public static class LinkHelper
    {
        /// <summary>
        /// 图片的html（带选中时图片）
        /// </summary>
        public static string GetImage(string className, string image, string selectImage, int width, int height)
        {
            // An empty or null image produces no markup at all.
            if (string.IsNullOrEmpty(image))
            {
                return "";
            }
            // Both image paths are HTML-encoded, while className is inserted as given.
            return string.Format("<img class=\"{0}\" src=\"{1}\" data-select=\"{2}\" width=\"{3}\" height=\"{4}\" />",
                className, WebUtility.HtmlEncode(image), WebUtility.HtmlEncode(selectImage ?? ""), width, height);
        }
    }

    /// <summary>
    /// 控制器名称
    /// </summary>
    public static class ApiManager
    {
        public const string BluetoothSpeaker_ApiManager = "BluetoothSpeaker_ApiManager";
        public const string BluetoothSpeaker_Manager = "BluetoothSpeaker_Manager";
    }

    /// <summary>
    /// 网站设置（appsettings.json）
    /// </summary>
    public class WebConfig
    {
        public string DatabasePath { get; set; } = "bluetoothspeaker.db";
        public string ListenAddress { get; set; } = "http://127.0.0.1:5080/";
        public int JobIntervalMinutes { get; set; } = 10;
        public bool isDeBug { get; set; }
        public VisitAnalyticsConfig VisitAnalytics { get; set; } = new VisitAnalyticsConfig();
    }

    public static class WebConfigManager
    {
        /// <summary>
        /// Lazy makes the file load once per process, so later edits need a restart; a missing file
        /// yields the default settings.
        /// </summary>
        private static readonly Lazy<WebConfig> config = new Lazy<WebConfig>(() =>
        {
            var file = Path.Combine(AppContext.BaseDirectory, "appsettings.json");
            var model = File.Exists(file) ? JsonConvert.DeserializeObject<WebConfig>(File.ReadAllText(file)) : new WebConfig();
            // A relative database path resolves against the application directory; Path.Combine
            // returns the second argument unchanged when it is already rooted.
            model.DatabasePath = Path.Combine(AppContext.BaseDirectory, model.DatabasePath);
            return model;
        });

        public static WebConfig GetConfigByCache()
        {
            return config.Value;
        }
    }
}

namespace MySoftware
{
    /// <summary>
    /// 定时任务
    /// </summary>
    public interface IMySubmitJob
    {
        /// <summary>
        /// Returns a success flag paired with a message.
        /// </summary>
        System.Collections.Generic.KeyValuePair<bool, string> Execute(string json = null);
    }
}
