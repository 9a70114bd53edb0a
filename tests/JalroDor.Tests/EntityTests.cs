/*
 * Unit tests for entity classes. They cover building entities from JSON objects with missing, null
 * or blank keys; the change events a derived property needs; the text form of a key with
 * modifiers; and reading a private field through a subclass by name. They need no server or store
 * file.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Input.Test;
using JalroDor.Entity;
using Newtonsoft.Json.Linq;
using Xunit;

namespace JalroDor.Tests
{
    public class EntityTests
    {
        [Fact]
        public void SaleMakeInfoReadsPresentKeysAndKeepsDefaultsForMissingOrBlankOnes()
        {
            // A null memo and blank createtime and masterid must give defaults rather than throw.
            saleMakeInfo line = new saleMakeInfo(JObject.Parse(
                "{'id':7,'sid':1001,'qty':3,'getqty':4,'rramt':1234.5,'name':'宫保鸡丁','memo':null," +
                "'createtime':'','masterid':'','calltime':'2024-05-06 07:08:09'}"));

            Assert.Equal(7, line.ID);
            Assert.Equal(1001, line.SID);
            Assert.Equal("宫保鸡丁", line.Name);
            Assert.Equal("", line.Memo);
            Assert.Equal(0, line.MasterID);
            Assert.Equal(DateTime.MinValue, line.CreateTime);
            Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 9), line.CallTime);
            // Qty 3 and getqty 4 are expected to give -1, so the difference is not clamped at
            // zero.
            Assert.Equal(-1, line.NoneGetQty);
            // 1234.5 is expected with two decimals and a yuan sign.
            Assert.Equal("￥1234.50", line.FormatRRAmt);

            // With an empty object the name stays null, while the formatted amount still shows
            // zero.
            saleMakeInfo empty = new saleMakeInfo(new JObject());
            Assert.Null(empty.CallTime);
            Assert.Null(empty.Name);
            Assert.Equal("￥0.00", empty.FormatRRAmt);
        }

        [Fact]
        public void SaleMakeInfoAnnouncesNoneGetQtyWithQtyAndGetQty()
        {
            saleMakeInfo line = new saleMakeInfo();
            List<string> changed = new List<string>();
            line.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            line.Qty = 3;
            line.GetQty = 1;

            // NoneGetQty is derived from both quantities, so it must be announced after each of
            // them; 3 - 1 gives 2.
            Assert.Equal(new[] { "Qty", "NoneGetQty", "GetQty", "NoneGetQty" }, changed);
            Assert.Equal(2, line.NoneGetQty);
        }

        [Fact]
        public void StoreInfoReadsItsKeysAndNeedsAnId()
        {
            storeInfo store = new storeInfo(JObject.Parse("{'id':1002,'spid':1001,'name':'东门分店','account':'880002'}"));
            Assert.Equal(1002, store.ID);
            Assert.Equal(1001, store.SPID);
            Assert.Equal("东门分店", store.Name);
            Assert.Equal("880002", store.Account);

            // A missing id is expected to throw, so id is required when reading a store.
            Assert.Throws<NullReferenceException>(() => new storeInfo(JObject.Parse("{'account':'880002'}")));
        }

        [Fact]
        public void KeyPressInfoPrintsModifiersBeforeTheKey()
        {
            Assert.Equal("S", new KeyPressInfo(Key.S).ToString());
            // Modifiers print as the flags enum's comma-separated text, then " + " and the key.
            Assert.Equal("Control, Shift + S", new KeyPressInfo(Key.S, ModifierKeys.Control | ModifierKeys.Shift).ToString());
        }

        /// <summary>
        /// An empty subclass, so m_ID lives on the base type and the lookup must search base types.
        /// </summary>
        private class BranchStore : storeInfo
        {
        }

        [Fact]
        public void GetFieldValueFindsAPrivateFieldOfABaseTypeAndThrowsForAMissingOne()
        {
            BranchStore store = new BranchStore { ID = 1002 };

            Assert.Equal(1002L, store.GetFieldValue("m_ID"));
            Assert.Throws<FieldAccessException>(() => store.GetFieldValue("m_Missing"));
        }
    }
}
