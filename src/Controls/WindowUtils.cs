/*
 * Makes a window fill the screen with no title bar or border and no resizing. Nothing here
 * restores the previous style or state.
 */
using System.Windows;

namespace JalroDor.Controls
{
    public static class WindowUtils
    {
        /// <summary>
        /// 窗体全屏显示（无边框最大化，盖住任务栏）
        /// </summary>
        public static void GoFullscreen(Window window)
        {
            window.WindowStyle = WindowStyle.None;
            window.ResizeMode = ResizeMode.NoResize;
            window.WindowState = WindowState.Maximized;
        }
    }
}
