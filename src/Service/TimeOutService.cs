/*
 * A timer started at construction that answers whether a given number of seconds has passed.
 */
using System;
using System.Diagnostics;

namespace JalroDor.Service
{
    /// <summary>
    /// 超时计时，从创建时开始（不受本机时间修改影响）
    /// </summary>
    public class TimeOutService
    {
        private readonly Stopwatch m_Watch = Stopwatch.StartNew();

        private readonly int m_Seconds;

        public TimeOutService(int seconds)
        {
            m_Seconds = seconds;
        }

        public Boolean isTimeOut()
        {
            // True from the limit onward: with 30 it turns true at 30.0 seconds, and with 0 or
            // less at once.
            return m_Watch.Elapsed.TotalSeconds >= m_Seconds;
        }
    }
}
