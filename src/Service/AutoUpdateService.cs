/*
 * Asks the server for its latest version and compares its number with this assembly's revision.
 * Version information is returned only when the server's number is higher. Errors are logged and
 * reported as no update.
 */
using System;
using JalroDor.Entity;
using Newtonsoft.Json.Linq;

namespace JalroDor.Service
{
    public static class AutoUpdateService
    {
        /// <summary>
        /// 本程序的版本号：程序集版本的最后一位（界面显示的版本不含这一位）
        /// </summary>
        public static int VersionCode
        {
            get { return typeof(AutoUpdateService).Assembly.GetName().Version.Revision; }
        }

        /// <summary>
        /// 服务器上的版本比本程序新时返回它，否则或连不上服务器时返回 null。在后台线程运行，不抛异常。
        /// </summary>
        public static versioninfo CheckUpdate()
        {
            try
            {
                JObject data = ClientSynRequest.RequestData("version", new JObject()) as JObject;
                if (data == null)
                {
                    return null;
                }
                versioninfo version = data.ToObject<versioninfo>();
                // With server vcode 2 and local revision 1, the update is offered. Equal or lower
                // numbers give null.
                return version.vcode > VersionCode ? version : null;
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("检查更新失败:" + ex.Message);
                return null;
            }
        }
    }
}
