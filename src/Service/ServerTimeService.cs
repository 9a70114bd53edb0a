/*
 * Sets the Windows clock from a server time string through kernel32's SetLocalTime, which takes
 * local time fields rather than UTC. Unparsable text is ignored. A refused call is only logged
 * with its Win32 error code.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace JalroDor.Service
{
    public static class ServerTimeService
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct SYSTEMTIME
        {
            /// <summary>
            /// The field order and the 16-bit sizes must match the Win32 SYSTEMTIME layout.
            /// </summary>
            public ushort wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds;
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool SetLocalTime(ref SYSTEMTIME time);

        /// <summary>
        /// 按服务器时间（yyyy-MM-dd HH:mm:ss）设置本机时间，无法解析时不设置
        /// </summary>
        public static void SetLocalTimeByStr(string timeStr)
        {
            DateTime time;
            if (!DateTime.TryParseExact(timeStr, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
            {
                return;
            }
            // Day of week and milliseconds stay 0, and SetLocalTime ignores the day of week.
            SYSTEMTIME st = new SYSTEMTIME
            {
                wYear = (ushort)time.Year,
                wMonth = (ushort)time.Month,
                wDay = (ushort)time.Day,
                wHour = (ushort)time.Hour,
                wMinute = (ushort)time.Minute,
                wSecond = (ushort)time.Second
            };
            // Without the privilege to change the system time, the call returns false.
            if (!SetLocalTime(ref st))
            {
                Log4NetService.NotesToFile("设置本机时间失败:" + Marshal.GetLastWin32Error());
            }
        }
    }
}
