/*
 * Reads two branding values from the app settings once, when the class is first used.
 */
using System.Configuration;

namespace JalroDor.Service
{
    /// <summary>
    /// 贴牌设置，取自配置 OEMID 和 LoginPic；未设置时为 0 和空
    /// </summary>
    public static class OEMService
    {
        public static int OEMID = ReadOEMID();

        public static string LoginPic = ConfigurationManager.AppSettings["LoginPic"] ?? "";

        private static int ReadOEMID()
        {
            int id;
            // A missing or non-numeric OEMID leaves 0, so "abc" gives 0.
            int.TryParse(ConfigurationManager.AppSettings["OEMID"], out id);
            return id;
        }
    }
}
