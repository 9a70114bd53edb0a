/*
 * Integration tests of the client services against the in-process server and the temporary store
 * file from PosServerFixture, which all tests in this class share. The store file and server data
 * persist between tests, so each test starts by saving login store 0. The version test changes
 * server data only after its own checks. The expected users, stores and version come from the
 * server's data file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using JalroDor.Entity;
using JalroDor.Service;
using Newtonsoft.Json.Linq;
using Xunit;

namespace JalroDor.Tests
{
    public class ServiceTests : IClassFixture<PosServerFixture>
    {
        private readonly PosServerFixture fixture;

        public ServiceTests(PosServerFixture fixture)
        {
            this.fixture = fixture;
            // The constructor runs before every test, so a store id saved by another test cannot
            // make a login fail. With 0, the server accepts a user of any store.
            BaseService.SetLoginStoreId("0");
        }

        [Fact]
        public void LoginWithRightPasswordReturnsStoreAndUser()
        {
            // LoginSystem returns the raw answer, so the envelope is parsed and checked here
            // rather than through RequestData.
            JObject answer = JObject.Parse(ClientSynRequest.LoginSystem("888", "123456"));

            Assert.True(ClientSynRequest.isSuccess(answer));
            Assert.Equal(1001, (long)answer["data"]["sid"]);
            Assert.Equal("总店", (string)answer["data"]["store"]["name"]);
            Assert.Equal("店长", (string)answer["data"]["user"]["name"]);
            // The server adds mach only when it has a machine for the user's store.
            Assert.Equal("POS01", (string)answer["data"]["mach"]["machno"]);
        }

        [Fact]
        public void LoginWithWrongPasswordFailsWithMessage()
        {
            JObject answer = JObject.Parse(ClientSynRequest.LoginSystem("888", "000000"));

            Assert.False(ClientSynRequest.isSuccess(answer));
            // A refused login is still a normal answer with retcode 1, not an empty string.
            Assert.Equal("用户名或密码错误", (string)answer["retmsg"]);
        }

        [Fact]
        public void OnlineCheckStoresServerTimeAndFailsWithoutServer()
        {
            Assert.True(ClientSynRequest.JustCheckIsOnLine());
            DateTime serverTime = DateTime.ParseExact(BaseService.ServerDateTime, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            // Server and test run on the same machine, so their times differ by well under a
            // minute.
            Assert.True(Math.Abs((serverTime - DateTime.Now).TotalMinutes) < 1);

            string url = ClientSynRequest.ServerUrl;
            // FreeUrl gives a port nothing listens on, so these requests fail to connect.
            ClientSynRequest.ServerUrl = PosServerFixture.FreeUrl();
            try
            {
                Assert.False(ClientSynRequest.JustCheckIsOnLine());
                // The failed check must also clear the time stored by the first check.
                Assert.Null(BaseService.ServerDateTime);
                // LoginSystem reports a lost connection as an empty string, not as JSON.
                Assert.Equal("", ClientSynRequest.LoginSystem("888", "123456"));
            }
            finally
            {
                // Restored in finally so later tests can still reach the server when an assertion
                // fails.
                ClientSynRequest.ServerUrl = url;
            }
        }

        [Fact]
        public void StoredParametersAreReadBackAndReplacedBySidAndKey()
        {
            CompareSynVersion.UpdateSysParams(new List<Sysparms>
            {
                new Sysparms(0, Constants.LAST_LOGIN_SHORT, "13800000001"),
                new Sysparms(0, Constants.LAST_LOGIN_ACCOUNT, "880001"),
                new Sysparms(1001, Constants.DEVICE_CODE, "POS01"),
            });
            // The second batch replaces only the store-0 LAST_LOGIN_SHORT entry. DEVICE_CODE under
            // stores 1001 and 1002 are separate entries and both stay.
            CompareSynVersion.UpdateSysParams(new List<Sysparms>
            {
                new Sysparms(0, Constants.LAST_LOGIN_SHORT, "13800000002"),
                new Sysparms(1002, Constants.DEVICE_CODE, "POS02"),
            });

            Assert.Equal("13800000002", BaseService.GetLoginShort());
            Assert.Equal("880001", BaseService.GetLoginAccount());
            Assert.Equal("POS01", BaseService.GetParam(1001, Constants.DEVICE_CODE));
            Assert.Equal("POS02", BaseService.GetParam(1002, Constants.DEVICE_CODE));
            // Exactly one entry for the key remains, so saving replaced the old entry rather than
            // appending.
            Assert.Single(BaseService.GetParams().FindAll(p => p.Key == Constants.LAST_LOGIN_SHORT));
        }

        [Fact]
        public void ChosenAccountGivesStoreIdsThatTheNextLoginCarries()
        {
            // An unknown account gets retcode 1, which RequestData turns into null.
            Assert.Null(ClientSynRequest.QueryAccount("999999"));

            storeInfo store = ClientSynRequest.QueryAccount("880002");
            Assert.Equal(1002, store.ID);
            Assert.Equal(1001, store.SPID);
            Assert.Equal("880002", store.Account);

            BaseService.SetLoginStoreId(store.ID.ToString());
            BaseService.SetLoginParentStoreId(store.SPID.ToString());
            Assert.Equal("1002", BaseService.GetLoginStoreId());
            Assert.Equal("1001", BaseService.GetLoginParentStoreId());

            // With store 1002 saved, user 888, whose store the first login test shows to be 1001,
            // is refused because LoginSystem sends the saved id.
            JObject other = JObject.Parse(ClientSynRequest.LoginSystem("888", "123456"));
            Assert.False(ClientSynRequest.isSuccess(other));
            Assert.Equal("该用户不属于当前门店", (string)other["retmsg"]);
            // User 001 belongs to store 1002, so this login is accepted.
            JObject own = JObject.Parse(ClientSynRequest.LoginSystem("001", "654321"));
            Assert.Equal(1002, (long)own["data"]["sid"]);
        }

        [Fact]
        public void UpdateIsOfferedOnlyForANewerVersion()
        {
            versioninfo version = AutoUpdateService.CheckUpdate();
            // This passes only while the server's vcode 2 is above this assembly's revision.
            Assert.Equal(2, version.vcode);
            Assert.Equal("V1.0.1", version.vname);
            Assert.Equal("http://localhost:8090/update", version.updateaddress);
            Assert.Equal("登录更快;修正设置保存", version.updateinfo);

            // An equal number must give null, since only a strictly higher one counts. The change
            // stays in the server data for later tests.
            fixture.Server.Data["version"]["vcode"] = AutoUpdateService.VersionCode;
            Assert.Null(AutoUpdateService.CheckUpdate());
        }

        /// <summary>
        /// A setting added to parainfo later, as the service must keep it unchanged.
        /// </summary>
        public class TestParainfo : parainfo
        {
            /// <summary>
            /// A string, an int and a bool exercise three different type converters.
            /// </summary>
            public virtual string PrinterName { get; set; }
            public virtual int PaperWidth { get; set; }
            public virtual bool AutoPrint { get; set; }
        }

        [Fact]
        public void SavedSettingsAreLoadedIntoANewObject()
        {
            // Saving writes three store-0 parameters named PrinterName, PaperWidth and AutoPrint.
            ParaSetService.SaveParaSet(new TestParainfo { PrinterName = "前台打印机", PaperWidth = 58, AutoPrint = true });

            TestParainfo loaded = new TestParainfo();
            // A new object starts with default values, so each passing assertion shows a value
            // came from the store.
            ParaSetService.GetParaSet(loaded);

            Assert.Equal("前台打印机", loaded.PrinterName);
            Assert.Equal(58, loaded.PaperWidth);
            Assert.True(loaded.AutoPrint);
        }
    }
}
