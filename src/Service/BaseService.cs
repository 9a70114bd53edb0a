/*
 * Keeps system parameters as a JSON list of Sysparms in one file in the program folder. Every
 * lookup reads the whole file and every save rewrites it, under a lock so threads do not
 * interleave. The login getters and setters wrap store number 0, which holds values that belong to
 * no store. The static Login fields hold the current session in memory only, and nothing here
 * writes them to the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using JalroDor.Entity;
using Newtonsoft.Json;

namespace JalroDor.Service
{
    /// <summary>
    /// 本地系统参数：保存在程序目录下的一个 JSON 文件里，可在后台线程调用。
    /// 同时保存本次登录的信息。
    /// </summary>
    public static class BaseService
    {
        /// <summary>
        /// Assignable at run time. The test fixture points it at a temporary file.
        /// </summary>
        public static string StoreFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sysparms.json");

        private static readonly object storeLock = new object();

        public static Boolean LoginCheckIsOnline = false;
        public static String LoginAccount;
        public static String LoginStoreCode;
        public static String LoginStoreName;
        public static String LoginUserId;
        public static String LoginUserCode;
        public static String PassWord;
        public static String LoginUserName;
        public static String LoginShort;
        public static String SuperAdminFlag;
        /// <summary>
        /// 服务器时间，yyyy-MM-dd HH:mm:ss
        /// </summary>
        public static String ServerDateTime;

        /// <summary>
        /// Callers hold storeLock. A missing file, or a file holding JSON null, gives an empty
        /// list. Malformed JSON throws.
        /// </summary>
        private static List<Sysparms> ReadStore()
        {
            if (!File.Exists(StoreFile))
            {
                return new List<Sysparms>();
            }
            return JsonConvert.DeserializeObject<List<Sysparms>>(File.ReadAllText(StoreFile)) ?? new List<Sysparms>();
        }

        /// <summary>
        /// 保存参数，同一门店同一键名的旧值被替换
        /// </summary>
        public static void SaveParams(IEnumerable<Sysparms> parms)
        {
            lock (storeLock)
            {
                List<Sysparms> stored = ReadStore();
                foreach (Sysparms parm in parms)
                {
                    // Removing before adding keeps one entry per SID and Key, even when parms
                    // repeats a pair, and the later value wins. Saving (0,A,x) and then (0,A,y)
                    // leaves only (0,A,y).
                    stored.RemoveAll(p => p.SID == parm.SID && p.Key == parm.Key);
                    stored.Add(parm);
                }
                File.WriteAllText(StoreFile, JsonConvert.SerializeObject(stored, Formatting.Indented));
            }
        }

        /// <summary>
        /// 读取全部参数
        /// </summary>
        public static List<Sysparms> GetParams()
        {
            lock (storeLock)
            {
                return ReadStore();
            }
        }

        /// <summary>
        /// 读取参数，没有时返回 null
        /// </summary>
        public static string GetParam(long sid, string key)
        {
            // Both SID and Key must match, so a value saved under store 1001 is not found with sid
            // 0.
            Sysparms parm = GetParams().Find(p => p.SID == sid && p.Key == key);
            return parm == null ? null : parm.Value;
        }

        /// <summary>
        /// These getters read store 0 and return null when nothing was saved.
        /// </summary>
        public static string GetLoginShort()
        {
            return GetParam(0, Constants.LAST_LOGIN_SHORT);
        }

        public static string GetLoginAccount()
        {
            return GetParam(0, Constants.LAST_LOGIN_ACCOUNT);
        }

        public static string GetLoginCode()
        {
            return GetParam(0, Constants.LAST_LOGIN_USER_CODE);
        }

        public static string GetLoginPW()
        {
            return GetParam(0, Constants.LAST_LOGIN_PW);
        }

        public static string GetLoginStoreId()
        {
            return GetParam(0, Constants.LAST_LOGIN_STORE_ID);
        }

        public static string GetLoginParentStoreId()
        {
            return GetParam(0, Constants.LAST_LOGIN_PARENT_STORE_ID);
        }

        public static void SetLoginStoreId(string sid)
        {
            // Stored as text. LoginSystem parses it back and sends 0 when it is missing or not a
            // number.
            SaveParams(new[] { new Sysparms(0, Constants.LAST_LOGIN_STORE_ID, sid) });
        }

        public static void SetLoginParentStoreId(string spid)
        {
            SaveParams(new[] { new Sysparms(0, Constants.LAST_LOGIN_PARENT_STORE_ID, spid) });
        }
    }
}
