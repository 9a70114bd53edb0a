/*
 * Holds one ordered item line as a bindable entity. Each settable property stores its backing
 * field and then calls NotifyPropertyChanged with its own name. The derived read-only values
 * NoneGetQty and FormatRRAmt are refreshed by extra notifications from the setters they depend on.
 * An instance is either built empty and filled through setters, or built from a JObject whose
 * lowercase keys map one to one onto the properties. Because the JObject constructor assigns
 * through the setters, every field it fills also raises its change notification during
 * construction.
 */
using Newtonsoft.Json.Linq;
using System;

namespace JalroDor.Entity
{
    [Serializable]
    public class saleMakeInfo : NewClass
    {
        bool m_IsSelected;

        public virtual bool IsSelected
        {
            get { return m_IsSelected; }
            set { m_IsSelected = value; NotifyPropertyChanged("IsSelected"); }
        }

        long m_ID;

        public virtual long ID
        {
            get { return m_ID; }
            set { m_ID = value; NotifyPropertyChanged("ID"); }
        }

        long m_SID;

        public virtual long SID
        {
            get { return m_SID; }
            set { m_SID = value; NotifyPropertyChanged("SID"); }
        }


        long m_SPID;

        public virtual long SPID
        {
            get { return m_SPID; }
            set { m_SPID = value; NotifyPropertyChanged("SPID"); }
        }

        long m_MasterID;

        public virtual long MasterID
        {
            get { return m_MasterID; }
            set { m_MasterID = value; NotifyPropertyChanged("MasterID"); }
        }

        long m_ProductID;

        public virtual long ProductID
        {
            get { return m_ProductID; }
            set { m_ProductID = value; NotifyPropertyChanged("ProductID"); }
        }

        int m_SpecID;

        public virtual int SpecID
        {
            get { return m_SpecID; }
            set { m_SpecID = value; NotifyPropertyChanged("SpecID"); }
        }

        decimal m_Qty;

        public virtual decimal Qty
        {
            get { return m_Qty; }
            set
            {
                m_Qty = value; NotifyPropertyChanged("Qty");

                // NoneGetQty has no setter of its own, so both Qty and GetQty must announce it;
                // dropping either extra call would leave a bound outstanding count stale.
                NotifyPropertyChanged("NoneGetQty");
            }
        }

        decimal m_CallQty;

        public virtual decimal CallQty
        {
            get { return m_CallQty; }
            set { m_CallQty = value; NotifyPropertyChanged("CallQty"); }
        }

        decimal m_GetQty;

        public virtual decimal GetQty
        {
            get { return m_GetQty; }
            set
            {
                m_GetQty = value; NotifyPropertyChanged("GetQty");

                // Same reason as in Qty: NoneGetQty is derived from this value too.
                NotifyPropertyChanged("NoneGetQty");
            }
        }

        /// <summary>
        /// Computed on every read and never stored: for Qty 3 and GetQty 1 it returns 2. Nothing
        /// here clamps it, so it goes negative when GetQty exceeds Qty.
        /// </summary>
        public virtual decimal NoneGetQty
        {
            get { return Qty - GetQty; }
        }

        decimal m_RRAmt;

        public virtual decimal RRAmt
        {
            get { return m_RRAmt; }
            // FormatRRAmt is derived from this field, so it is announced here as well.
            set { m_RRAmt = value; NotifyPropertyChanged("RRAmt"); NotifyPropertyChanged("FormatRRAmt"); }
        }

        public virtual string FormatRRAmt
        {
            // The format has two fixed decimals and no grouping separator: 1234.5 gives "￥1234.50"
            // and 0 gives "￥0.00".
            get { return "￥" + m_RRAmt.ToString("##0.00"); }
        }

        int m_SuitFlag;

        public virtual int SuitFlag
        {
            get { return m_SuitFlag; }
            set { m_SuitFlag = value; NotifyPropertyChanged("SuitFlag"); }
        }

        int m_PresentFlag;
        /// <summary>
        /// 赠菜,1为赠菜，0为为赠菜
        /// </summary>
        public virtual int PresentFlag
        {
            get { return m_PresentFlag; }
            set { m_PresentFlag = value; NotifyPropertyChanged("PresentFlag"); }
        }

        int m_PromotionFlag;
        /// <summary>
        /// 促销菜品，1为是，0为为
        /// </summary>
        public virtual int PromotionFlag
        {
            get { return m_PromotionFlag; }
            set { m_PromotionFlag = value; NotifyPropertyChanged("PromotionFlag"); }
        }

        /// <summary>
        /// new DateTime() is DateTime.MinValue, and that value stays when the JSON omits createtime
        /// or leaves it blank; the same holds for WDate and GetTime.
        /// </summary>
        DateTime m_CreateTime = new DateTime();

        public virtual DateTime CreateTime
        {
            get { return m_CreateTime; }
            set { m_CreateTime = value; NotifyPropertyChanged("CreateTime"); }
        }

        long m_DetailID;
        /// <summary>
        /// 假如点的是当前菜不是从子菜单点的，这栏就是0，假如点的是子菜单的，这一栏就是子菜单的ID
        /// </summary>
        public virtual long DetailID
        {
            get { return m_DetailID; }
            set { m_DetailID = value; NotifyPropertyChanged("DetailID"); }
        }

        string m_Memo;
        /// <summary>
        /// 备注
        /// </summary>
        public virtual string Memo
        {
            get { return m_Memo; }
            set { m_Memo = value; NotifyPropertyChanged("Memo"); }
        }

        string m_Name;

        public virtual string Name
        {
            get { return m_Name; }
            set { m_Name = value; NotifyPropertyChanged("Name"); }
        }

        DateTime m_WDate=new DateTime();

       public virtual DateTime WDate
        {
            get { return m_WDate; }
            set { m_WDate = value; NotifyPropertyChanged("WDate"); }
        }


        int m_FlowNo;

        public virtual int FlowNo
        {
            get { return m_FlowNo; }
            set { m_FlowNo = value; NotifyPropertyChanged("FlowNo"); }
        }

        string m_Position;

        public virtual string Position
        {
            get { return m_Position; }
            set { m_Position = value; NotifyPropertyChanged("Position"); }
        }

        /// <summary>
        /// This and PanelButtonHeight have no JSON key, so like IsSelected they are set only
        /// through their setters and start at zero.
        /// </summary>
        decimal m_ChildPanelHeight;

        public virtual decimal ChildPanelHeight
        {
            get { return m_ChildPanelHeight; }
            set { m_ChildPanelHeight = value; NotifyPropertyChanged("ChildPanelHeight"); }
        }

        decimal m_PanelButtonHeight;

        public virtual decimal PanelButtonHeight
        {
            get { return m_PanelButtonHeight; }
            set { m_PanelButtonHeight = value; NotifyPropertyChanged("PanelButtonHeight"); }
        }

        /// <summary>
        /// Starts at 16, and since the JObject constructor does not read it, items built from JSON
        /// also keep 16 until the setter changes it.
        /// </summary>
        int m_TakeFontSize = 16;

        public virtual int TakeFontSize
        {
            get { return m_TakeFontSize; }
            set { m_TakeFontSize = value; NotifyPropertyChanged("TakeFontSize"); }
        }

        DateTime m_GetTime = new DateTime();
        /// <summary>
        /// 上菜时间
        /// </summary>
        public virtual DateTime GetTime
        {
            get { return m_GetTime; }
            set { m_GetTime = value; NotifyPropertyChanged("GetTime"); }
        }

        /// <summary>
        /// Stays null unless a setter assigns it or the JObject holds a non-blank calltime.
        /// </summary>
        DateTime? m_CallTime = null;
        /// <summary>
        /// 催菜时间，假如为null，那么就没催菜，假如有时间值，那么就是催菜时间
        /// </summary>
        public virtual DateTime? CallTime
        {
            get { return m_CallTime; }
            set { m_CallTime = value; NotifyPropertyChanged("CallTime"); }
        }

        public saleMakeInfo()
        {

        }

        /// <summary>
        /// Each key is read by its exact lowercase name, since the JObject indexer is
        /// case-sensitive; a missing key leaves the property at its default.
        /// </summary>
        public saleMakeInfo(JObject item)
        {
            // id, sid and spid are only checked for presence, not for blank text, so an empty
            // value under these keys is passed to ToObject instead of being skipped.
            if (item["id"] != null)
            {
                this.ID = item["id"].ToObject<long>();
            }

            if (item["sid"] != null)
            {
                this.SID = item["sid"].ToObject<long>();
            }

            if (item["spid"] != null)
            {
                this.SPID = item["spid"].ToObject<long>();
            }

            // From here on a value is skipped when its text is empty or whitespace, so "" and " "
            // leave the default. Any other text that is not a number is still handed to ToObject,
            // which throws on it.
            if (item["masterid"] != null && !string.IsNullOrWhiteSpace(item["masterid"].ToString()))
            {
                this.MasterID = item["masterid"].ToObject<long>();
            }

            if (item["productid"] != null && !string.IsNullOrWhiteSpace(item["productid"].ToString()))
            {
                this.ProductID = item["productid"].ToObject<long>();
            }

            if (item["specid"] != null && !string.IsNullOrWhiteSpace(item["specid"].ToString()))
            {
                this.SpecID = item["specid"].ToObject<int>();
            }

            if (item["qty"] != null && !string.IsNullOrWhiteSpace(item["qty"].ToString()))
            {
                this.Qty = item["qty"].ToObject<decimal>();
            }

            if (item["callqty"] != null && !string.IsNullOrWhiteSpace(item["callqty"].ToString()))
            {
                this.CallQty = item["callqty"].ToObject<decimal>();
            }

            if (item["getqty"] != null && !string.IsNullOrWhiteSpace(item["getqty"].ToString()))
            {
                this.GetQty = item["getqty"].ToObject<decimal>();
            }

            if (item["rramt"] != null && !string.IsNullOrWhiteSpace(item["rramt"].ToString()))
            {
                this.RRAmt = item["rramt"].ToObject<decimal>();
            }

            if (item["suitflag"] != null && !string.IsNullOrWhiteSpace(item["suitflag"].ToString()))
            {
                this.SuitFlag = item["suitflag"].ToObject<int>();
            }

            if (item["presentflag"] != null && !string.IsNullOrWhiteSpace(item["presentflag"].ToString()))
            {
                this.PresentFlag = item["presentflag"].ToObject<int>();
            }

            if (item["promotionflag"] != null && !string.IsNullOrWhiteSpace(item["promotionflag"].ToString()))
            {
                this.PromotionFlag = item["promotionflag"].ToObject<int>();
            }

            if (item["createtime"] != null && !string.IsNullOrWhiteSpace(item["createtime"].ToString()))
            {
                // Dates are parsed from the token's text with Convert.ToDateTime, which uses the
                // current culture's formats and throws FormatException on text it cannot read.
                this.CreateTime = Convert.ToDateTime(item["createtime"].ToString());
            }

            if (item["detailid"] != null && !string.IsNullOrWhiteSpace(item["detailid"].ToString()))
            {
                this.DetailID = item["detailid"].ToObject<Int64>();
            }

            // Memo, name and position are copied as the token's ToString text with no blank check,
            // so a present but empty value becomes an empty string rather than staying null.
            if (item["memo"] != null)
            {
                this.Memo = item["memo"].ToString();
            }
            if (item["name"] != null)
            {
                this.Name = item["name"].ToString();
            }
            if (item["wdate"] != null && !string.IsNullOrWhiteSpace(item["wdate"].ToString()))
            {
                this.WDate =Convert.ToDateTime( item["wdate"].ToString());
            }

            if (item["flowno"] != null && !string.IsNullOrWhiteSpace(item["flowno"].ToString()))
            {
                this.FlowNo = item["flowno"].ToObject<int>();
            }

            if (item["position"] != null)
            {
                this.Position = item["position"].ToString();
            }

            if (item["gettime"] != null && !string.IsNullOrWhiteSpace(item["gettime"].ToString()))
            {
               
                this.GetTime = Convert.ToDateTime(item["gettime"].ToString());
            }
            if (item["calltime"] != null && !string.IsNullOrWhiteSpace(item["calltime"].ToString()))
            {
                
                // Assigning the parsed DateTime makes the nullable CallTime non-null, which is how
                // a call time gets recorded from JSON.
                this.CallTime =Convert.ToDateTime( item["calltime"].ToString());
            }
        }
    }
}
