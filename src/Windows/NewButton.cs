using System.Windows.Controls;

namespace JalroDor.Windows
{
    /// <summary>
    /// 按钮
    /// </summary>
    public class NewButton : Button
    {
    }
}
