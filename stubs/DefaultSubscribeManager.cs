// Stand-in for the host CMS's message bus: each published message is one line on the console.
using System;
using System.Threading.Tasks;

namespace Lanravia
{
    /// <summary>
    /// 消息发布
    /// </summary>
    public class DefaultSubscribeManager
    {
        public static DefaultSubscribeManager Instanse { get; } = new DefaultSubscribeManager();

        /// <summary>
        /// 发布一条消息（写一行到控制台）
        /// </summary>
        public Task PublishAsync(object model)
        {
            if (model != null)
            {
                var id = model.GetType().GetProperty("ID")?.GetValue(model);
                Console.WriteLine("[消息] " + model.GetType().Name + (id != null ? " ID=" + id : ""));
            }
            return Task.CompletedTask;
        }
    }
}
