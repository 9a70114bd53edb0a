namespace JalroDor.Entity
{
    /// <summary>
    /// Settle 输入框的用途
    /// </summary>
    public enum EnumSettle
    {
        InputAccount
    }
}
