using System.Windows.Controls;

namespace JalroDor.Controls
{
    /// <summary>
    /// 输入框
    /// </summary>
    public class NewBox : TextBox
    {
    }
}
