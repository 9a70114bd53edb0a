/*
 * Writes messages at info level through a single log4net logger named after this class.
 */
using log4net;
using log4net.Config;

namespace JalroDor.Service
{
    /// <summary>
    /// 写日志文件，配置在 App.config 的 log4net 节
    /// </summary>
    public static class Log4NetService
    {
        private static readonly ILog log = Init();

        /// <summary>
        /// Runs once, on first use of the class, so configuration happens before the logger is
        /// fetched.
        /// </summary>
        private static ILog Init()
        {
            XmlConfigurator.Configure();
            return LogManager.GetLogger(typeof(Log4NetService));
        }

        public static void NotesToFile(string notes)
        {
            log.Info(notes);
        }
    }
}
