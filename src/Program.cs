/*
 * Entry point and program-wide state. Main creates the WPF Application, loads saved settings into
 * SysParainfo, then runs MainWindow until shutdown. The store numbers, the main window and the
 * settings are static, so every part of the program shares one copy.
 */
using System;
using System.Windows;
using JalroDor.Entity;
using JalroDor.Service;
using JalroDor.Ui.Main;

namespace JalroDor
{
    public static class Program
    {
        /// <summary>
        /// 当前门店号
        /// </summary>
        public static long SID;

        /// <summary>
        /// 上级门店号
        /// </summary>
        public static long SPID;

        /// <summary>
        /// 上次登录的门店号
        /// </summary>
        public static long LAST_LOGIN_SID;

        /// <summary>
        /// 登录后的主窗体
        /// </summary>
        public static PosMain main;

        /// <summary>
        /// 系统设置
        /// </summary>
        public static parainfo SysParainfo = new parainfo();

        /// <summary>
        /// WPF requires its UI thread to be a single-threaded apartment.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Application app = new Application();
            // Settings are loaded before the first window is built. Without a store file, the
            // defaults in parainfo stay.
            ParaSetService.GetParaSet(SysParainfo);
            app.Run(new MainWindow());
        }

        /// <summary>
        /// 退出系统
        /// </summary>
        public static void Exit()
        {
            Application.Current.Shutdown();
        }
    }
}
