/*
 * Maps the Bluetooth command config type's text to a Chinese label in a one-entry dictionary.
 */
namespace Lanravia.PermissionsLogType
{
    public class BluetoothCommandConfigLog : IPermissionsLogType
    {
        public MyDictionary<string, string> RegistTo()
        {
            var log = new MyDictionary<string, string>();
            log.Add(BluetoothCommandConfigLogType.BluetoothCommandConfig.ToString(), "文章关联信息");
            return log;
        }
    }
}
