/*
 * Saves and loads a parainfo object's settings by reflection. Each writable public property whose
 * converter accepts strings becomes a store-0 parameter keyed by the property name, with its value
 * converted using the invariant culture. A subclass of parainfo gains saved settings just by
 * adding such properties.
 */
using System.Collections.Generic;
using System.ComponentModel;
using JalroDor.Entity;

namespace JalroDor.Service
{
    /// <summary>
    /// 系统设置的保存和读取：parainfo 的每个可写属性按属性名存为一个系统参数（不分门店）
    /// </summary>
    public static class ParaSetService
    {
        private static IEnumerable<PropertyDescriptor> Settings(parainfo info)
        {
            foreach (PropertyDescriptor prop in TypeDescriptor.GetProperties(info))
            {
                // Read-only properties and types without a string converter are skipped, so they
                // are neither saved nor loaded.
                if (!prop.IsReadOnly && prop.Converter.CanConvertFrom(typeof(string)))
                {
                    yield return prop;
                }
            }
        }

        /// <summary>
        /// 把保存的设置读入对象，没有保存过的属性保持原值
        /// </summary>
        public static void GetParaSet(parainfo info)
        {
            List<Sysparms> stored = BaseService.GetParams();
            foreach (PropertyDescriptor prop in Settings(info))
            {
                // Only store 0 is searched, so a key of the same name under another store is
                // ignored.
                Sysparms parm = stored.Find(p => p.SID == 0 && p.Key == prop.Name);
                if (parm != null)
                {
                    // Stored text the converter cannot read throws here, for example "abc" for an
                    // int property.
                    prop.SetValue(info, prop.Converter.ConvertFromInvariantString(parm.Value));
                }
            }
        }

        public static void SaveParaSet(parainfo info)
        {
            List<Sysparms> parms = new List<Sysparms>();
            foreach (PropertyDescriptor prop in Settings(info))
            {
                // A null string property is converted to an empty string, so it loads back as ""
                // rather than null.
                parms.Add(new Sysparms(0, prop.Name, prop.Converter.ConvertToInvariantString(prop.GetValue(info))));
            }
            BaseService.SaveParams(parms);
        }
    }
}
