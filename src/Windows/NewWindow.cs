namespace JalroDor.Windows
{
    /// <summary>
    /// 弹出窗体基类，代码在 JalroDor.Controls.NewWindow
    /// </summary>
    public class NewWindow : JalroDor.Controls.NewWindow
    {
    }
}
