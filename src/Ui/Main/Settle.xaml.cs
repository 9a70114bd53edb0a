/*
 * Modal input dialog. Clicking the text box opens an on-screen keyboard window tied to it. OK
 * passes the text to MainWindow according to the purpose given at construction, then closes with
 * true.
 */
using System.Windows;
using System.Windows.Input;
using JalroDor.Controls;
using JalroDor.Entity;

namespace JalroDor.Ui.Main
{
    /// <summary>
    /// 输入对话框：确定把输入交给登录窗体并返回 true，取消返回 false
    /// </summary>
    public partial class Settle : NewWindow
    {
        private EnumSettle m_Settle;

        private PCKeyBoard1 m_KeyBoard;

        public Settle(EnumSettle settle, string title)
        {
            InitializeComponent();
            m_Settle = settle;
            Title = title;
            txtTitle.Text = title;
        }

        /// <summary>
        /// 点击输入框弹出小键盘
        /// </summary>
        private void txtInput_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The keyboard window is created once and reused on later clicks.
            if (m_KeyBoard == null)
            {
                m_KeyBoard = new PCKeyBoard1(txtInput);
                m_KeyBoard.Owner = this;
                m_KeyBoard.title = Title;
            }
            m_KeyBoard.Show();
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            switch (m_Settle)
            {
                // The cast requires the application's main window to be the MainWindow that
                // Program.Main runs; any other window throws InvalidCastException.
                case EnumSettle.InputAccount:
                    ((MainWindow)Application.Current.MainWindow).InputAccount = txtInput.Text;
                    break;
            }
            // Setting DialogResult closes the window and ends ShowDialog, so the dialog must have
            // been opened with ShowDialog.
            DialogResult = true;
        }
    }
}
