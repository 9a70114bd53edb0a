/*
 * Serializable base for entities that raises PropertyChanged for a named property, so bindings to
 * subclass properties refresh.
 */
using System;
using System.ComponentModel;

namespace JalroDor.Entity
{
    /// <summary>
    /// 实体基类，属性变化时通知界面绑定
    /// </summary>
    [Serializable]
    public class NewClass : INotifyPropertyChanged
    {
        /// <summary>
        /// The field: target puts NonSerialized on the event's backing field, so subscribed
        /// handlers are not serialized with the entity.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
