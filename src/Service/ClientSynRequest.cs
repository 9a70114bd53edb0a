/*
 * Sends each request as a JSON POST to ServerUrl plus a call name and unpacks the common envelope.
 * Post turns any transport error into an empty string after logging it. RequestData then turns an
 * empty answer, unparsable JSON or a non-zero retcode into null, so callers see a single failure
 * value. LoginSystem skips the unpacking and returns the raw answer, so its caller can still read
 * retmsg.
 */
using System;
using System.Configuration;
using System.Net;
using System.Text;
using JalroDor.Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JalroDor.Service
{
    /// <summary>
    /// 服务器接口：向配置 ServerUrl 的地址 POST JSON，应答为 {"retcode":0,"retmsg":"","data":...}
    /// </summary>
    public static class ClientSynRequest
    {
        /// <summary>
        /// Read once, when the class is first used. If the setting is missing this is null, and
        /// every request then fails and is logged.
        /// </summary>
        public static string ServerUrl = ConfigurationManager.AppSettings["ServerUrl"];

        /// <summary>
        /// 返回应答原文，连不上服务器时返回空字符串
        /// </summary>
        private static string Post(string call, JObject body)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    client.Headers[HttpRequestHeader.ContentType] = "application/json";
                    return client.UploadString(ServerUrl + call, body.ToString(Formatting.None));
                }
            }
            catch (Exception ex)
            {
                // HTTP error statuses also arrive here as a WebException, so their response bodies
                // are never returned.
                Log4NetService.NotesToFile("接口" + call + "请求失败:" + ex.Message);
                return "";
            }
        }

        /// <summary>
        /// 成功应答的 data，失败、连不上服务器或应答无法解析时返回 null
        /// </summary>
        public static JToken RequestData(string call, JObject body)
        {
            string answer = Post(call, body);
            if (string.IsNullOrWhiteSpace(answer))
            {
                return null;
            }
            try
            {
                JObject resultobj = JObject.Parse(answer);
                // An answer with retcode 0 but no data key also gives null.
                return isSuccess(resultobj) ? resultobj["data"] : null;
            }
            catch (JsonReaderException)
            {
                return null;
            }
        }

        public static Boolean isSuccess(JObject resultobj)
        {
            // Compares the text of retcode, so both 0 and "0" count as success.
            return resultobj != null && resultobj["retcode"] != null && resultobj["retcode"].ToString() == "0";
        }

        /// <summary>
        /// 登录，同时带上本地保存的门店号；返回应答原文，连不上服务器时返回空字符串
        /// </summary>
        public static string LoginSystem(string code, string pass)
        {
            long sid;
            // A missing or non-numeric stored id leaves sid at 0.
            long.TryParse(BaseService.GetLoginStoreId(), out sid);
            JObject body = new JObject();
            body["sid"] = sid;
            body["code"] = code;
            body["password"] = pass;
            return Post("login", body);
        }

        /// <summary>
        /// 服务器是否在线，在线时把服务器时间存入 BaseService.ServerDateTime
        /// </summary>
        public static Boolean JustCheckIsOnLine()
        {
            // Cleared first, so after a failed check this holds null rather than an old time.
            BaseService.ServerDateTime = null;
            JToken data = RequestData("time", new JObject());
            if (data == null)
            {
                return false;
            }
            if (data["servertime"] != null)
            {
                BaseService.ServerDateTime = data["servertime"].ToString();
            }
            return true;
        }

        /// <summary>
        /// 按商户号查询门店，未知商户号或连不上服务器时返回 null
        /// </summary>
        public static storeInfo QueryAccount(string account)
        {
            JObject body = new JObject();
            body["account"] = account;
            // The as cast also gives null when data is not an object, such as an array.
            JObject data = RequestData("account", body) as JObject;
            return data == null ? null : new storeInfo(data);
        }
    }
}
