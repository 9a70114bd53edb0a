/*
 * Shows a new version's name and its update notes, and closes when the close button is clicked.
 */
using System.Windows;
using JalroDor.Controls;

namespace JalroDor.Ui.Main
{
    /// <summary>
    /// 新版本提示
    /// </summary>
    public partial class UpdateMessage : NewWindow
    {
        public UpdateMessage(string vname, string updateInfo)
        {
            InitializeComponent();
            txtVersion.Text = "发现新版本：" + vname;
            txtInfo.Text = updateInfo;
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
