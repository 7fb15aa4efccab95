/*
 * Pairs the Bluetooth config type's text with a Chinese label in a new one-entry dictionary.
 */
namespace Lanravia.PermissionsLogType
{
    public class BluetoothConfigLog : IPermissionsLogType
    {
        public MyDictionary<string, string> RegistTo()
        {
            var log = new MyDictionary<string, string>();
            log.Add(BluetoothConfigLogType.BluetoothConfig.ToString(), "蓝牙App管理");
            return log;
        }
    }
}
