/*
 * Main window after login. It shows the store and cashier names from BaseService, opens the
 * settings dialog with itself as owner, and exits the application.
 */
using System.Windows;
using JalroDor.Controls;
using JalroDor.Service;

namespace JalroDor.Ui.Main
{
    /// <summary>
    /// 登录后的主窗体
    /// </summary>
    public partial class PosMain : NewWindow
    {
        public PosMain()
        {
            InitializeComponent();
            // Names are read only here, so BaseService's login fields must be filled before this
            // window is created.
            txtStore.Text = "门店:" + BaseService.LoginStoreName;
            txtUser.Text = "收银员:" + BaseService.LoginUserName;
        }

        private void BtnSetting_Click(object sender, RoutedEventArgs e)
        {
            Setting setting = new Setting();
            setting.Owner = this;
            setting.ShowDialog();
        }

        private void BtnExit_Click(object sender, RoutedEventArgs e)
        {
            Program.Exit();
        }
    }
}
