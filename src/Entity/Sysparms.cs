/*
 * One stored system parameter made of a store number, a key and a string value, and each setter
 * announces its change. BaseService treats the pair of SID and Key as the entry's identity.
 */
using System;

namespace JalroDor.Entity
{
    /// <summary>
    /// 系统参数，SID 为 0 表示不分门店
    /// </summary>
    [Serializable]
    public class Sysparms : NewClass
    {
        long m_SID;

        public virtual long SID
        {
            get { return m_SID; }
            set { m_SID = value; NotifyPropertyChanged("SID"); }
        }

        string m_Key;

        public virtual string Key
        {
            get { return m_Key; }
            set { m_Key = value; NotifyPropertyChanged("Key"); }
        }

        string m_Value;

        public virtual string Value
        {
            get { return m_Value; }
            set { m_Value = value; NotifyPropertyChanged("Value"); }
        }

        /// <summary>
        /// Json.NET reads the store file through this constructor, matching its parameters to the
        /// properties by name.
        /// </summary>
        public Sysparms(long sid, string key, string value)
        {
            this.SID = sid;
            this.Key = key;
            this.Value = value;
        }
    }
}
