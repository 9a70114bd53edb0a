/*
 * Bindable store record whose setters each raise NotifyPropertyChanged with their own property
 * name, built either empty or from a JObject with lowercase keys.
 */
using Newtonsoft.Json.Linq;
using System;

namespace JalroDor.Entity
{
    [Serializable]
    public class storeInfo : NewClass
    {
        long m_ID;

        public virtual long ID
        {
            get { return m_ID; }
            set { m_ID = value; NotifyPropertyChanged("ID"); }
        }


        long m_SPID;

        public virtual long SPID
        {
            get { return m_SPID; }
            set { m_SPID = value; NotifyPropertyChanged("SPID"); }
        }


        string m_Name;

        public virtual string Name
        {
            get { return m_Name; }
            set { m_Name = value; NotifyPropertyChanged("Name"); }
        }

        string m_Account;

        public virtual string Account
        {
            get { return m_Account; }
            set { m_Account = value; NotifyPropertyChanged("Account"); }
        }


        public storeInfo()
        {

        }

        public storeInfo(JObject item)
        {
            // The id key must be present because it is read without a check, so a missing key
            // throws. spid, name and account are optional and leave their defaults when absent.
            this.ID = item["id"].ToObject<long>();

            if (item["spid"] != null)
            {
                this.SPID = item["spid"].ToObject<long>();
            }

            if (item["name"] != null)
            {
                this.Name = item["name"].ToString();
            }

            if (item["account"] != null)
            {
                this.Account = item["account"].ToString();
            }
        }
    }
}
