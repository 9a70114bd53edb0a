// Stand-in for the POS server, which can't be had here. It answers the client's calls
// (login, account, time, version: POST with a JSON body) from posdata.json beside it,
// as {"retcode":0,"retmsg":"","data":...}; retcode 1 with a retmsg for a refused call.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PosServer
{
    public class Server
    {
        public JObject Data;

        private readonly HttpListener listener = new HttpListener();

        public Server(string url)
        {
            Data = JObject.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "posdata.json")));
            listener.Prefixes.Add(url);
        }

        public static void Main(string[] args)
        {
            string url = args.Length > 0 ? args[0] : "http://localhost:8090/";
            new Server(url).Start();
            Console.WriteLine("PosServer listening on " + url + " (Ctrl+C stops it)");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                JObject answer;
                try
                {
                    string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    JObject request = string.IsNullOrWhiteSpace(body) ? new JObject() : JObject.Parse(body);
                    answer = Answer(context.Request.Url.AbsolutePath.Trim('/'), request);
                }
                catch (JsonException ex)
                {
                    answer = Fail("请求格式错误:" + ex.Message);
                }
                byte[] bytes = Encoding.UTF8.GetBytes(answer.ToString(Formatting.None));
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private JObject Answer(string call, JObject request)
        {
            switch (call)
            {
                case "login":
                    return Login(request);
                case "account":
                    JObject store = Find("stores", "account", request["account"]);
                    if (store == null)
                    {
                        return Fail("商户号不存在");
                    }
                    return Ok(new JObject { { "id", store["id"] }, { "spid", store["spid"] }, { "name", store["name"] }, { "account", store["account"] } });
                case "time":
                    return Ok(new JObject { { "servertime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") } });
                case "version":
                    return Ok(Data["version"]);
                default:
                    return Fail("未知接口:" + call);
            }
        }

        /// <summary>
        /// The code and password must match a user; a sid other than 0 must be that user's store.
        /// </summary>
        private JObject Login(JObject request)
        {
            long sid = request["sid"] == null ? 0 : (long)request["sid"];
            JObject[] matches = Data["users"].Children<JObject>()
                .Where(u => (string)u["code"] == (string)request["code"] && (string)u["password"] == (string)request["password"])
                .ToArray();
            if (matches.Length == 0)
            {
                return Fail("用户名或密码错误");
            }
            JObject user = matches.FirstOrDefault(u => sid == 0 || (long)u["sid"] == sid);
            if (user == null)
            {
                return Fail("该用户不属于当前门店");
            }
            JObject store = Find("stores", "id", user["sid"]);
            JObject data = new JObject
            {
                { "sid", user["sid"] },
                { "spid", user["spid"] },
                { "msg", "" },
                { "store", new JObject { { "account", store["account"] }, { "code", store["code"] }, { "name", store["name"] } } },
                { "user", user.DeepClone() }
            };
            JObject mach = Find("machines", "sid", user["sid"]);
            if (mach != null)
            {
                data["mach"] = new JObject { { "id", mach["id"] }, { "machno", mach["machno"] } };
            }
            return Ok(data);
        }

        private JObject Find(string list, string key, JToken value)
        {
            return Data[list].Children<JObject>().FirstOrDefault(o => JToken.DeepEquals(o[key], value));
        }

        private static JObject Ok(JToken data)
        {
            return new JObject { { "retcode", 0 }, { "retmsg", "" }, { "data", data } };
        }

        private static JObject Fail(string retmsg)
        {
            return new JObject { { "retcode", 1 }, { "retmsg", retmsg } };
        }
    }
}
