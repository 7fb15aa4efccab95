/*
 * Hosts an ASP.NET Web API application on HttpListener and runs background jobs on timers. Main
 * loads the configuration and initializes the data service. It then registers routes, handlers,
 * filters and JSON settings before the HttpServer is built from that configuration. Each accepted
 * request is converted into an HttpRequestMessage, passed through the Web API pipeline, and its
 * response is written back to the listener.
 */
using Lanravia.Models;
using Lanravia.MySystemData;
using MySoftware;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Controllers;

namespace Lanravia
{
    /// <summary>
    /// 程序入口：建表，注册Web API，以HttpListener提供服务，运行定时任务
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The timers are kept in a static list so that they stay referenced and are not
        /// garbage-collected.
        /// </summary>
        private static readonly List<Timer> jobTimers = new List<Timer>();

        public static void Main(string[] args)
        {
            var webConfig = WebConfigManager.GetConfigByCache();
            MySystemDataServiceInit.Init();
            var config = new HttpConfiguration();
            Register(config);
            // Jobs first run one interval after startup, then once every interval.
            StartJobs(TimeSpan.FromMinutes(webConfig.JobIntervalMinutes));
            var listener = new HttpListener();
            listener.Prefixes.Add(webConfig.ListenAddress);
            listener.Start();
            Console.WriteLine("Listening on " + webConfig.ListenAddress);
            var invoker = new HttpMessageInvoker(new HttpServer(config));
            while (true)
            {
                // GetContext blocks until a request arrives. ServeAsync is not awaited, so the
                // loop can accept the next request while earlier ones are still running;
                // ServeAsync catches its own exceptions.
                var context = listener.GetContext();
                _ = ServeAsync(invoker, context);
            }
        }

        /// <summary>
        /// 注册路由、请求上下文和全局过滤器
        /// </summary>
        public static void Register(HttpConfiguration config)
        {
            // Each type is created through its parameterless constructor. Its GetRegUrl key
            // becomes the route template and its value the controller, and the route is named
            // after the type. These routes are registered before DefaultApi, so they are matched
            // first.
            foreach (var type in typeof(Program).Assembly.GetTypes().Where(t => typeof(IChosenSelectAjaxHelper).IsAssignableFrom(t) && !t.IsAbstract))
            {
                var regUrl = ((IChosenSelectAjaxHelper)Activator.CreateInstance(type)).GetRegUrl();
                config.Routes.MapHttpRoute(type.Name, regUrl.Key, new { controller = regUrl.Value });
            }
            // Inserted at index 0 so this rule comes before the others: parameters of type
            // IList<ChosenSelectAjaxModel> are bound from the URI.
            config.ParameterBindingRules.Insert(0, typeof(IList<ChosenSelectAjaxModel>), p => p.BindWithAttribute(new FromUriAttribute()));
            config.Routes.MapHttpRoute("DefaultApi", "api/{controller}/{action}");
            config.MessageHandlers.Add(new HttpContextHandler());
            config.Filters.Add(new AppAnalyticsAttribute());
            // With [Serializable] ignored, such types are serialized by their public members
            // rather than their fields.
            config.Formatters.JsonFormatter.SerializerSettings.ContractResolver = new DefaultContractResolver { IgnoreSerializableAttribute = true };
        }

        /// <summary>
        /// 定时运行程序中的每个IMySubmitJob
        /// </summary>
        public static void StartJobs(TimeSpan interval)
        {
            foreach (var type in typeof(Program).Assembly.GetTypes().Where(t => typeof(IMySubmitJob).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface))
            {
                var job = (IMySubmitJob)Activator.CreateInstance(type);
                // One job instance is shared by all ticks. Each tick calls Execute on a
                // thread-pool thread and logs the Value of its result.
                jobTimers.Add(new Timer(_ => Console.WriteLine(type.Name + ": " + job.Execute().Value), null, interval, interval));
            }
        }

        /// <summary>
        /// 将HttpListener的请求交给Web API，并写回应答
        /// </summary>
        private static async Task ServeAsync(HttpMessageInvoker invoker, HttpListenerContext context)
        {
            try
            {
                var request = new HttpRequestMessage(new HttpMethod(context.Request.HttpMethod), context.Request.Url);
                // The whole body is buffered in memory before it is handed to Web API.
                if (context.Request.HasEntityBody)
                {
                    var body = new MemoryStream();
                    await context.Request.InputStream.CopyToAsync(body);
                    request.Content = new ByteArrayContent(body.ToArray());
                }
                foreach (string name in context.Request.Headers)
                {
                    var values = context.Request.Headers.GetValues(name);
                    // Headers that request headers reject, such as Content-Type, go to the content
                    // headers. Without a body there is no content, so those headers are dropped.
                    if (!request.Headers.TryAddWithoutValidation(name, values))
                    {
                        request.Content?.Headers.TryAddWithoutValidation(name, values);
                    }
                }
                // The client IP is stored in the request properties under HttpContext's key, and
                // is null when the remote endpoint is unknown.
                request.Properties[HttpContext.ClientAddressKey] = context.Request.RemoteEndPoint?.Address.ToString();
                var response = await invoker.SendAsync(request, CancellationToken.None);
                // Only the status code, the content type and the body are copied back; other
                // response headers are not.
                context.Response.StatusCode = (int)response.StatusCode;
                if (response.Content != null)
                {
                    context.Response.ContentType = response.Content.Headers.ContentType?.ToString();
                    await context.Response.OutputStream.WriteAsync(await response.Content.ReadAsByteArrayAsync());
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                // Any failure is logged and answered with status 500.
                context.Response.StatusCode = 500;
            }
            finally
            {
                // Close runs on success and on failure, so the response is always completed.
                context.Response.Close();
            }
        }
    }
}
