namespace JalroDor.Entity
{
    /// <summary>
    /// 登录界面小键盘的输入对象
    /// </summary>
    public enum EnumLoginInput
    {
        USER,
        PASSWORD
    }
}
