/*
 * Scheduled job that clears every Bluetooth cache entry so the config and catalog are rebuilt on
 * the next read. It reports success with a message, and any exception becomes false with the
 * exception message.
 */
using Lanravia.Enum;
using Lanravia.Models;
using MySoftware;
using System;
using System.Collections.Generic;
namespace Lanravia
{
    /// <summary>
    /// 蓝牙数据定时更新
    /// </summary>
    public class BluetoothListClearTask : IMySubmitJob
    {
        /// <summary>
        /// 定时更新蓝牙数据
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public KeyValuePair<bool, string> Execute(string json = null)
        {
            try
            {
                BluetoothConfigManager.RemoveCache(true);
                return new KeyValuePair<bool, string>(true, "定时更新成功");
            }
            catch (Exception ex)
            {
                return new KeyValuePair<bool, string>(false, ex.Message);
            }
        }
    }
}
