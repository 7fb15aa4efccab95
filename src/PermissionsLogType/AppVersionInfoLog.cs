/*
 * Returns a one-entry map from the app version list type's text to its Chinese display label.
 */
using System;
namespace Lanravia.PermissionsLogType
{
    [Serializable]
    public class AppVersionInfoLog : IPermissionsLogType
    {
        public MyDictionary<string, string> RegistTo()
        {
            var log = new MyDictionary<string, string>();
            log.Add(AppVersionInfoLogType.AppVersionInfoList.ToString(), "应用版本管理");
            return log;
        }
    }
}
