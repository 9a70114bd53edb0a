/*
 * Key names for the local parameter store, plus message texts shown to users. Each key's text
 * equals its constant's name, so the store file shows the same names as the code.
 */
namespace JalroDor.Service
{
    /// <summary>
    /// 系统参数键名和提示信息
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Changing a key's text would orphan values already saved under the old text, because
        /// lookups match keys exactly.
        /// </summary>
        public const string LAST_LOGIN_STORE_ID = "LAST_LOGIN_STORE_ID";
        public const string LAST_LOGIN_PARENT_STORE_ID = "LAST_LOGIN_PARENT_STORE_ID";
        public const string LAST_LOGIN_ACCOUNT = "LAST_LOGIN_ACCOUNT";
        public const string LAST_LOGIN_STORE_CODE = "LAST_LOGIN_STORE_CODE";
        public const string LAST_LOGIN_STORE_NAME = "LAST_LOGIN_STORE_NAME";
        public const string LAST_LOGIN_USER_ID = "LAST_LOGIN_USER_ID";
        public const string LAST_LOGIN_USER_CODE = "LAST_LOGIN_USER_CODE";
        public const string LAST_LOGIN_PW = "LAST_LOGIN_PW";
        public const string LAST_LOGIN_USER_NAME = "LAST_LOGIN_USER_NAME";
        public const string LAST_LOGIN_SHORT = "LAST_LOGIN_SHORT";
        public const string LAST_LOGIN_SUPERADMIN = "LAST_LOGIN_SUPERADMIN";
        public const string DEVICE_CODE = "DEVICE_CODE";
        public const string DEVICE_ID = "DEVICE_ID";

        public const string SuerToLoginStandAlone = "无法连接服务器，不能登录！";
        public const string SaveSuccess = "保存成功！";
    }
}
