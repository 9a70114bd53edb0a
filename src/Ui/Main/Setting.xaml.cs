/*
 * Settings dialog that binds to itself on load and fills a new parainfo through
 * ParaSetService.GetParaSet. Save writes that object back, refreshes the shared
 * Program.SysParainfo, confirms and closes with DialogResult true; Cancel closes with false
 * without saving.
 */
using System.Windows;
using System.Windows.Input;
using JalroDor.Controls;
using JalroDor.Entity;
using JalroDor.Service;

namespace JalroDor.Ui.Main
{
    /// <summary>
    /// Setting.xaml 的交互逻辑
    /// </summary>
    public partial class Setting : NewWindow
    {
        private parainfo m_info;
        
        public virtual parainfo info
        {
            get { return m_info; }
            set
            {
                m_info = value;
                // Raising the notification lets bindings pick up a replaced object, since
                // Window_Loaded assigns info after setting DataContext.
                NotifyPropertyChanged("info");
            }
        }

        public Setting()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            DataContext = this;
            info = new parainfo();
            ParaSetService.GetParaSet(info);
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            SavePara();
            this.Cursor = Cursors.Arrow;
            CMessageBox.Show(Constants.SaveSuccess);
            DialogResult = true;
            Close();
        }

        private void SavePara()
        {
            ParaSetService.SaveParaSet(info);
            // Reloads the global parameter object after saving so the rest of the program sees the
            // new values.
            ParaSetService.GetParaSet(Program.SysParainfo);
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
