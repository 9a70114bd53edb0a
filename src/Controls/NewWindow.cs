/*
 * Base window that raises PropertyChanged for a property name given by the caller, so bindings to
 * a subclass's own properties can be refreshed.
 */
using System.ComponentModel;
using System.Windows;

namespace JalroDor.Controls
{
    /// <summary>
    /// 窗体基类，属性变化时通知界面绑定
    /// </summary>
    public class NewWindow : Window, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propertyName)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // check and the call cannot cause a NullReferenceException.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
