/*
 * Plain serializable holder of version details as public fields; unlike the other entities, none
 * raise change notifications.
 */
using System;

namespace JalroDor.Entity
{
    [Serializable]
    public class versioninfo: NewClass
    {
        public int vcode;
        public string vname;
        public string remark;
        public string downaddress;

        public string updateaddress;
        public int forceupdate;

        public string updateinfo;
    }
}
