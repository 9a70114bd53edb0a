/*
 * Runs the login screen of a WPF point-of-sale client, and it must be loaded before the main
 * window opens. On load, it restores the last used account and store ids and starts a background
 * check for updates. Login first checks that the server can be reached, then sends the
 * credentials. It copies the store, user and device fields from the JSON reply into BaseService
 * and saves them as system parameters on a background thread. Only after that does it open
 * PosMain. The on-screen keypad types into whichever box the enumlogin field points at, and a
 * double-click on the merchant label lets the user switch the store ids by merchant number.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Timers;
using System.Threading;
using log4net;

using System.Reflection;

using JalroDor.Service;

using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using JalroDor.Ui.Main;
using JalroDor.Entity;
using JalroDor.Controls;

namespace JalroDor
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : NewWindow
    {
        /// <summary>
        /// 是否成功登陆
        /// </summary>
        private Boolean IsLogin = false;

        /// <summary>
        /// 版本信息
        /// </summary>
        public versioninfo version = null;

        /// <summary>
        /// Read after the merchant-number dialog in accountName_MouseDoubleClick closes. If it is
        /// still blank there, the double-click does nothing.
        /// </summary>
        public String InputAccount = "";

        /// <summary>
        /// Selects which text box the on-screen keypad edits. The two focus handlers set it, and
        /// LayoutRoot_Click reads it.
        /// </summary>
        public EnumLoginInput enumlogin;

        /// <summary>
        /// 版本号
        /// </summary>
        private String m_Edition = string.Empty;

        /// <summary>
        /// 密码
        /// </summary>
        private String m_Pass = string.Empty;

        /// <summary>
        /// 版本
        /// </summary>
        public virtual String Edition
        {
            // Bound to the screen through DataContext = this. The setter raises a change notice so
            // the displayed version refreshes once InitData sets it.
            get { return m_Edition; }
            set { m_Edition = value; NotifyPropertyChanged("Edition"); }
        }

        private Boolean m_SP = false;

        public virtual Boolean SP
        {
            get { return m_SP; }
            set { m_SP = value; NotifyPropertyChanged("SP"); }
        }

        /// <summary>
        /// 密码
        /// </summary>
        public virtual String Pass
        {
            get { return m_Pass; }
            set { m_Pass = value; NotifyPropertyChanged("Pass"); }
        }
        private Boolean m_IsOnLine = false;
        /// <summary>
        /// The setter raises no change notice. The background probe in Thread_CheckIsOnline writes
        /// this flag, and the polling loop in CheckIsOnLine reads it.
        /// </summary>
        public virtual Boolean IsOnLine
        {
            get { return m_IsOnLine; }
            set { m_IsOnLine = value; }
        }

        /// <summary>
        /// 初始化界面
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

            // OEM branding: the login picture is replaced only when an OEM id is set and it has a
            // non-blank picture path.
            if (OEMService.OEMID > 0 && !string.IsNullOrWhiteSpace(OEMService.LoginPic))
            {
                this.imgLoginPic.Source = new BitmapImage(new Uri(OEMService.LoginPic, UriKind.RelativeOrAbsolute));
            }

            // Any OEM id hides the company text, even when no custom picture is given.
            if (OEMService.OEMID > 0)
            {
                this.txtCompany.Visibility = System.Windows.Visibility.Collapsed;
            }

        }

        /// <summary>
        /// 登陆窗体初始化数据
        /// </summary>
        private void LoginWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Setting DataContext to the window itself lets the XAML bindings reach Edition, SP
            // and Pass.
            DataContext = this;

            WindowUtils.GoFullscreen(this);
            // InitData must run on the UI thread because it fills controls and moves focus. Only
            // the update check is moved to a background thread.
            InitData();

            thread = new System.Threading.Thread(new ThreadStart(InitBootService));
            // As a background thread, the update check does not keep the process alive if the
            // window closes while it is still running.
            thread.IsBackground = true;
            thread.Start();

            this.Activate();
        }

        private void LoginWindow_Closing(object sender, CancelEventArgs e)
        {
            // IsLogin is true only after a successful Button_Login, so closing this window any
            // other way ends the whole program.
            if (!IsLogin)
            {
                Program.Exit();
            }
        }

        /// <summary>
        /// 加载界面数据，获取上次登陆账户，如果存在赋值给界面输入框，渲染页面
        /// </summary>
        private void InitData()
        {
            //获取版本号
            string version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            Edition = "V" + version.Substring(0, version.LastIndexOf("."));

            //获取系统参数，上次登录账户和密码
            String account_number = BaseService.GetLoginShort();
            String account_name = BaseService.GetLoginAccount();
            String account_code = BaseService.GetLoginCode();
            String account_pw = BaseService.GetLoginPW();

            accountName.Text = "商户号:";

            if (!string.IsNullOrWhiteSpace(account_name))
            {
                accountName.Text += account_name;
            }

            if (!string.IsNullOrWhiteSpace(account_number))
            {
                userName.Text = account_number;
                // When an account is remembered, the caret goes straight to the password box, so
                // the user only has to type the password.
                userPwd.Focus();
            }
            else
            {
                userName.Focus();
            }

            //登录缓存
            string sLastSid = BaseService.GetLoginStoreId();
            if (!string.IsNullOrWhiteSpace(sLastSid))
            {
                // long.Parse throws on a non-numeric stored value. Only blank values are skipped
                // here.
                Program.LAST_LOGIN_SID = long.Parse(sLastSid);
                Program.SID = long.Parse(sLastSid);
            }

            // The parent store id is restored on its own, so it may be set even when no store id
            // was saved.
            string sLastSPid = BaseService.GetLoginParentStoreId();
            if (!string.IsNullOrWhiteSpace(sLastSPid))
            {
                Program.SPID = long.Parse(sLastSPid);
            }

            this.Activate();
        }

        public Thread thread;
        private void InitBootService()
        {
            // Runs on the background thread started in LoginWindow_Loaded. A null result means
            // there is no update and nothing is shown.
            version = AutoUpdateService.CheckUpdate();
            if (version != null)
            {
                string[] arrayUpdateInfo;
                string updateInfo = "";
                if (!string.IsNullOrWhiteSpace(version.updateinfo))
                {
                    // Each part of the semicolon-separated update text goes on its own line. For
                    // example, "a;b" becomes "\r\na\r\nb".
                    arrayUpdateInfo = version.updateinfo.Split(';');
                    foreach (string item in arrayUpdateInfo)
                    {
                        updateInfo += "\r\n" + item;
                    }
                }
                // WPF windows must be created on the UI thread, so the update notice is raised
                // through the application dispatcher.
                System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate
                {
                    // The notice appears only when the update has a non-blank address, even if
                    // version info was returned.
                    if (!string.IsNullOrWhiteSpace(version.updateaddress))
                    {
                        UpdateMessage um = new UpdateMessage(version.vname, updateInfo);
                        um.Show();
                    }
                }));
            }
        }

        /// <summary>
        /// 登录
        /// </summary>
        /// <returns></returns>
        private void Button_Login(object sender, RoutedEventArgs e)
        {
            string strname = userName.Text; //获取账户
            string strpwd = userPwd.Text; //获取密码
            // A blank account or password just moves focus to the empty box, with no message and
            // no request.
            if (string.IsNullOrWhiteSpace(strname))
            {
                userName.Focus();
                return;
            }
            if (string.IsNullOrWhiteSpace(strpwd))
            {
                userPwd.Focus();
                return;
            }

            // The reachability probe runs before any credentials are sent. If it fails, the user
            // gets a stand-alone message and the login stops.
            BaseService.LoginCheckIsOnline = CheckIsOnLine();
            if (!BaseService.LoginCheckIsOnline)
            {
                BaseService.LoginCheckIsOnline = false;
                CMessageBox.Show(Constants.SuerToLoginStandAlone);
                return;
            }

            #region 正常登陆

            // NormalLogin has already shown any error message, so a negative result only needs to
            // stop here.
            int result_value = NormalLogin(strname, strpwd);
            if (result_value < 0)
            {
                return;
            }

            // The ids are read back from what NormalLogin just stored. If a value cannot be
            // parsed, TryParse sets the id to 0.
            long.TryParse(BaseService.GetLoginStoreId(), out Program.SID);
            long.TryParse(BaseService.GetLoginParentStoreId(), out Program.SPID);

            // IsLogin has to be set before Close, or LoginWindow_Closing would exit the program
            // instead of leaving PosMain open.
            IsLogin = true;
            //验证通过，隐藏登陆窗体，显示主窗体
            //更改窗体焦点指向,进入主程序
            Program.main = new PosMain();
            Program.main.Show();

            Close();
            #endregion
        }

        /// <summary>
        /// 隐藏返回数据中的密码，用于写日志
        /// </summary>
        private static string MaskPassword(string json)
        {
            // Null or empty input is returned unchanged, because Regex.Replace cannot take a null
            // string.
            if (string.IsNullOrEmpty(json))
            {
                return json;
            }
            // Keeps the key and the quotes and replaces only the quoted value. For example,
            // {"password" : "abc"} becomes {"password" : "***"}. Values that are not quoted
            // strings are left alone.
            return Regex.Replace(json, "(\"password\"\\s*:\\s*\")[^\"]*(\")", "$1***$2");
        }

        /// <summary>
        /// Returns -1 after showing a message when the reply is blank or not successful, and 1
        /// otherwise. A reply with no data object still returns 1, and an empty parameter list is
        /// still handed to the saver.
        /// </summary>
        private int NormalLogin(string code, string pass)
        {
            string requestresult = ClientSynRequest.LoginSystem(code, pass); //获取登录接口数据;
            // The reply is logged only through MaskPassword, because the user object in it carries
            // a password field.
            Log4NetService.NotesToFile("登陆返回:" + MaskPassword(requestresult));
            if (string.IsNullOrWhiteSpace(requestresult))
            {
                CMessageBox.Show("接口返回空，登录失败！");
                return -1;
            }
            Log4NetService.NotesToFile(MaskPassword(requestresult));
            //解析数据 
            JObject resultobj = (JObject)JsonConvert.DeserializeObject(requestresult);

            // On failure, the retmsg field of the reply is shown as the error text.
            if (!ClientSynRequest.isSuccess(resultobj))//返回的非成功状态
            {
                CMessageBox.Show(resultobj["retmsg"].ToString());
                return -1;
            }
            List<Sysparms> parms = new List<Sysparms>();
            JObject jobj = (JObject)resultobj["data"];

            if (jobj != null)
            {
                JToken msg = jobj["msg"];//msg说明
                // A non-empty msg in the data object is only shown to the user. The login
                // continues.
                if (msg != null && !string.IsNullOrWhiteSpace(msg.ToString()))
                {
                    CMessageBox.Show(msg.ToString());
                }

                JToken sid = jobj["sid"];//店号
                if (sid != null)
                {
                    // Each value goes both into a Sysparms entry with store key 0, to be saved
                    // later, and into BaseService at once for the current session.
                    Sysparms tempSysparms = new Sysparms(0, Constants.LAST_LOGIN_STORE_ID, sid.ToString());
                    parms.Add(tempSysparms);
                    BaseService.SetLoginStoreId(sid.ToString());
                }
                JToken spid = jobj["spid"];//上级店号
                if (spid != null)
                {
                    Sysparms tempSysparms = new Sysparms(0, Constants.LAST_LOGIN_PARENT_STORE_ID, spid.ToString());
                    parms.Add(tempSysparms);
                    BaseService.SetLoginParentStoreId(spid.ToString());
                }

                // Store and user fields are optional one by one. A missing field adds no parameter
                // and leaves the matching BaseService value untouched.
                JObject shop = (JObject)jobj["store"];
                if (shop != null)
                {
                    JToken acc = shop["account"];
                    if (acc != null)
                    {
                        Sysparms tempSysparms = new Sysparms(0, Constants.LAST_LOGIN_ACCOUNT, acc.ToString());
                        parms.Add(tempSysparms);
                        BaseService.LoginAccount = acc.ToString();
                    }
                    JToken storecode = shop["code"];
                    if (storecode != null)
                    {
                        Sysparms tempSysparms = new Sysparms(0, Constants.LAST_LOGIN_STORE_CODE, storecode.ToString());
                        parms.Add(tempSysparms);
                        BaseService.LoginStoreCode = storecode.ToString();
                    }
                    JToken name = shop["name"];
                    if (name != null)
                    {
                        Sysparms tempSysparms = new Sysparms(0, Constants.LAST_LOGIN_STORE_NAME, name.ToString());
                        parms.Add(tempSysparms);
                        BaseService.LoginStoreName = name.ToString();
                    }
                }



                JObject user = (JObject)jobj["user"];
                if (user != null)
                {
                    JToken userid = user["id"];
                    if (userid != null)
                    {
                        Sysparms tempSysparms = new Sysparms(0, Constants.LAST_LOGIN_USER_ID, userid.ToString());
                        parms.Add(tempSysparms);
                        BaseService.LoginUserId = userid.ToString();
                    }
                    JToken usercode = user["code"];
                    if (usercode != null)
                    {
                        Sysparms tempSysparms = new Sysparms(0, Constants.LAST_LOGIN_USER_CODE, usercode.ToString());
                        parms.Add(tempSysparms);
                        BaseService.LoginUserCode = usercode.ToString();
                    }
                    JToken userpassword = user["password"];
                    if (userpassword != null)
                    {
                        Sysparms tempSysparms = new Sysparms(0, Constants.LAST_LOGIN_PW, userpassword.ToString());
                        parms.Add(tempSysparms);
                        BaseService.PassWord = userpassword.ToString();
                    }
                    JToken username = user["name"];
                    if (username != null)
                    {
                        Sysparms tempSysparms = new Sysparms(0, Constants.LAST_LOGIN_USER_NAME, username.ToString());
                        parms.Add(tempSysparms);
                        BaseService.LoginUserName = username.ToString();
                    }
                    JToken usermobile = user["mobile"];
                    // The user code stands in for a missing or blank mobile number. If both are
                    // missing, no LAST_LOGIN_SHORT entry is written.
                    if (usermobile == null || string.IsNullOrWhiteSpace(usermobile.ToString()))
                    {
                        usermobile = usercode;
                    }
                    if (usermobile != null)
                    {
                        Sysparms tempSysparms = new Sysparms(0, Constants.LAST_LOGIN_SHORT, usermobile.ToString());
                        parms.Add(tempSysparms);
                        BaseService.LoginShort = usermobile.ToString();
                    }

                    JToken user_sid = user["sid"];
                    JToken user_spid = user["spid"];
                    String superAdmin = "0";
                    // Reads BaseService.LoginUserCode, which the code branch above sets when the
                    // reply has a code. The flag becomes "1" only when the user's sid equals their
                    // spid and that code is "888", and otherwise "0". The flag is written whenever
                    // a user object is present.
                    if (user_sid != null && user_spid != null && user_sid.ToString() == user_spid.ToString() && BaseService.LoginUserCode == "888")
                    {
                        superAdmin = "1";
                    }
                    Sysparms tempSysparms2 = new Sysparms(0, Constants.LAST_LOGIN_SUPERADMIN, superAdmin);
                    parms.Add(tempSysparms2);
                    BaseService.SuperAdminFlag = superAdmin;
                }
                //更新小票机信息
                JObject object_mach = (JObject)jobj["mach"];
                if (object_mach != null)
                {
                    JToken machno = object_mach["machno"];
                    // Device entries need the store id from the data object. Unlike the entries
                    // above, they are keyed by that store id and not by 0.
                    if (machno != null && sid != null)
                    {
                        Sysparms tempSysparms = new Sysparms(Convert.ToInt32(sid), Constants.DEVICE_CODE, machno.ToString());
                        parms.Add(tempSysparms);
                    }
                    JToken machid = object_mach["id"];
                    if (machid != null && sid != null)
                    {
                        Sysparms tempSysparms = new Sysparms(Convert.ToInt32(sid), Constants.DEVICE_ID, machid.ToString());
                        parms.Add(tempSysparms);
                    }
                }
            }
            // The parameters are saved on a background STA thread, so NormalLogin returns, and
            // PosMain opens, before saving is known to be done.
            Thread t1 = (new Thread(() =>
            {
                CompareSynVersion.UpdateSysParams(parms);
            }));
            t1.SetApartmentState(ApartmentState.STA);
            t1.IsBackground = true;
            t1.Start();


            return 1;
        }


        /// <summary>
        /// Any exception from the base Close is caught and ignored, so the exit button and the end
        /// of Button_Login do not fail while closing.
        /// </summary>
        protected void Close()
        {
            try
            {
                base.Close();
            }
            catch
            {

            }
        }

        /// <summary>
        /// 退出系统
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Exit(object sender, RoutedEventArgs e)
        {
            // Leads to LoginWindow_Closing, which exits the program unless a login has succeeded.
            this.Close();
        }

        /// <summary>
        /// 改变是否在线状态
        /// </summary>
        private void Thread_CheckIsOnline()
        {
            // Runs on the worker thread that CheckIsOnLine starts. The flag it sets here is the
            // only way CheckIsOnLine can return true.
            IsOnLine = ClientSynRequest.JustCheckIsOnLine();
            if (BaseService.ServerDateTime != null)
            {
                // When the probe leaves a server time in BaseService, the local clock is synced to
                // it.
                ServerTimeService.SetLocalTimeByStr(BaseService.ServerDateTime);
            }
        }
        /// <summary>
        /// 检查是否在线
        /// </summary>
        /// <returns></returns>
        private Boolean CheckIsOnLine()
        {
            // The flag is reset first so a result from an earlier probe cannot end the wait early.
            IsOnLine = false;
            Thread t1 = (new Thread(() =>
            {
                Thread_CheckIsOnline();
            }));
            t1.SetApartmentState(ApartmentState.STA);
            t1.IsBackground = true;
            t1.Start();
            // Polls the flag in a tight loop on the UI thread until TimeOutService reports the
            // time is up. The window does not respond during that wait.
            TimeOutService timeout = new TimeOutService(10);
            while (!timeout.isTimeOut())
            {
                if (IsOnLine)
                {
                    // Returns as soon as the probe reports online. A probe that finishes after the
                    // time-out has no effect on this call.
                    return true;
                }
            }
            return false;
        }

        private void userName_FocusableChanged_1(object sender, RoutedEventArgs e)
        {
            // Keeps track of which box the keypad should edit. The XAML wires this handler to the
            // user name box and the next one to the password box.
            enumlogin = EnumLoginInput.USER;
        }

        private void pwdTxt_FocusableChanged_1(object sender, RoutedEventArgs e)
        {
            enumlogin = EnumLoginInput.PASSWORD;
        }

        private void LayoutRoot_Click(object sender, RoutedEventArgs e)
        {
            // Keypad buttons raise Click events that bubble up to the layout root. OriginalSource
            // is the actual button, and a click from anything else is ignored.
            Button btn = e.OriginalSource as Button;
            if (btn != null)
            {
                String btnName = btn.Name;
                int index = 0;
                switch (btnName)
                {
                    case "keyBackspace":
                        switch (enumlogin)
                        {
                            case EnumLoginInput.USER:
                                if (string.IsNullOrEmpty(userName.Text))
                                    break;
                                // Deletes the character before the caret and moves the caret back
                                // one. For example, "1234" with the caret at 2 becomes "134" with
                                // the caret at 1. A caret at 0 or an empty box is left as it is.
                                index = userName.SelectionStart;
                                if (index == 0)
                                    break;
                                userName.Text = userName.Text.Substring(0, index - 1) + userName.Text.Substring(index);
                                index--;
                                userName.Focus();
                                userName.Select(index, 0);
                                break;
                            case EnumLoginInput.PASSWORD:
                                if (string.IsNullOrEmpty(userPwd.Text))
                                    break;
                                index = userPwd.SelectionStart;
                                if (index == 0)
                                    break;
                                userPwd.Text = userPwd.Text.Substring(0, index - 1) + userPwd.Text.Substring(index);
                                index--;
                                userPwd.Focus();
                                userPwd.Select(index, 0);
                                break;
                        }
                        break;
                    case "keyClear":
                        // Any value other than USER clears the password box.
                        if (enumlogin == EnumLoginInput.USER)
                        {
                            userName.Clear();
                            userName.Focus();
                        }
                        else
                        {
                            userPwd.Clear();
                            userPwd.Focus();
                        }
                        break;
                    default:
                        // Every other button types its Content text at the caret, so a keypad
                        // button's caption must be the text to enter.
                        String content = btn.Content.ToString();
                        switch (enumlogin)
                        {
                            case EnumLoginInput.USER:
                                index = userName.SelectionStart;
                                userName.Text = userName.Text.Insert(index, content);
                                userName.Focus();
                                // The caret goes to the end of the text, not to just after the
                                // inserted characters.
                                userName.SelectionStart = userName.Text.Length;
                                break;
                            case EnumLoginInput.PASSWORD:
                                index = userPwd.SelectionStart;
                                userPwd.Text = userPwd.Text.Insert(index, content);
                                userPwd.Focus();
                                userPwd.SelectionStart = userPwd.Text.Length;
                                break;
                        }
                        break;
                }
            }
        }

        private void accountName_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The dialog result is checked first. A dialog closed with false leaves the store ids
            // unchanged.
            Settle frmSettle = new Settle(EnumSettle.InputAccount, "商户号");

            if (frmSettle.ShowDialog() == false)
            {
                return;
            }
            if (string.IsNullOrWhiteSpace(InputAccount)) return;

            // A null result leaves the label and ids as they were. A found store updates the
            // label, sets Program.SID and SPID, and saves both so the next InitData restores them.
            storeInfo store = ClientSynRequest.QueryAccount(InputAccount);
            if (store != null)
            {
                accountName.Text = "商户号:" + store.Account;
                Program.SID = store.ID;
                Program.SPID = store.SPID;
                BaseService.SetLoginStoreId(Program.SID.ToString());
                BaseService.SetLoginParentStoreId(Program.SPID.ToString());
            }
        }
    }
}
