/*
 * Returns a one-entry map keyed by the app visit analytics list type's text and valued with a
 * Chinese label.
 */
using System;
namespace Lanravia.PermissionsLogType
{
    [Serializable]
    public class AppVisitAnalyticsListLog : IPermissionsLogType
    {
        public MyDictionary<string, string> RegistTo()
        {
            var log = new MyDictionary<string, string>();
            log.Add(AppVisitAnalyticsListLogType.AppVisitAnalyticsListList.ToString(), "App访问管理");
            return log;
        }
    }
}
