/*
 * Shows a modal message box with the given text and a fixed caption.
 */
using System.Windows;

namespace JalroDor.Controls
{
    /// <summary>
    /// 提示框
    /// </summary>
    public static class CMessageBox
    {
        public static void Show(string text)
        {
            MessageBox.Show(text, "提示");
        }
    }
}
