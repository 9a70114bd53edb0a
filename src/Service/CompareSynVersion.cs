/*
 * Hands server parameters to BaseService.SaveParams, which replaces stored entries that have the
 * same store number and key.
 */
using System.Collections.Generic;
using JalroDor.Entity;

namespace JalroDor.Service
{
    public static class CompareSynVersion
    {
        /// <summary>
        /// 把服务器返回的系统参数写入本地，替换同一门店同一键名的旧值
        /// </summary>
        public static void UpdateSysParams(List<Sysparms> parms)
        {
            BaseService.SaveParams(parms);
        }
    }
}
