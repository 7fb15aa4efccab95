/*
 * Returns a one-entry map from the Bluetooth command list type's text to its Chinese label.
 */
using System;
namespace Lanravia.PermissionsLogType
{
    [Serializable]
    public class BluetoothCommandLog : IPermissionsLogType
    {
        public MyDictionary<string, string> RegistTo()
        {
            // A new dictionary is built on each call.
            var log = new MyDictionary<string, string>();
            log.Add(BluetoothCommandLogType.BluetoothCommandList.ToString(), "蓝牙遥控管理");
            return log;
        }
    }
}
