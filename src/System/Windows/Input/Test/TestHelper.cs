/*
 * Supplies small test helpers. KeyPressInfo pairs a WPF key with its modifier flags and prints
 * them as text. A reflection extension reads an instance field by name from an object or any of
 * its base classes.
 */
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;
using System.Data;
using System.Management;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Input;


namespace System.Windows.Input.Test
{
    /// <summary>
    /// 按键动作信息
    /// </summary>
    public class KeyPressInfo
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="key">按键</param>
        public KeyPressInfo(Key key)
        {
            this.Key = key;
            this.Modifiers = ModifierKeys.None; //默认无Modifier
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="key">按键</param>
        /// <param name="modifierKeys">Modifier</param>
        public KeyPressInfo(Key key, ModifierKeys modifierKeys)
        {
            this.Key = key;
            this.Modifiers = modifierKeys;
        }

        /// <summary>
        /// 动作使用的按键
        /// </summary>
        public Key Key
        {
            get;
            set;
        }

        /// <summary>
        /// 动作使用的Modifier
        /// </summary>
        public ModifierKeys Modifiers
        {
            get;
            set;
        }

        /// <summary>
        /// 使用 "Modifier + Key" 格式返回键盘信息
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string KeyInfo = this.Key.ToString();
            // Modifiers is a flags value, so several are printed together: Control and Shift with
            // S give "Control, Shift + S"; with no modifiers only the key name is returned.
            if (this.Modifiers != ModifierKeys.None)
            {
                KeyInfo = this.Modifiers.ToString() + " + " + KeyInfo;
            }
            return KeyInfo;
        }
    }

    internal static class ReflectionExtensions
    {
        public static object GetFieldValue(this object instance, string fieldName)
        {
            // instance must not be null, because its runtime type is taken first.
            Type type = instance.GetType();

            // 如果按指定名称找不到字段, 则向父类继续查找.
            System.Reflection.FieldInfo fieldInfo = null;
            // GetField with NonPublic does not return private fields declared on a base class, so
            // each type up the chain is asked in turn, stopping at the first match.
            for (; type != null; type = type.BaseType)
            {
                fieldInfo = type.GetField(fieldName, System.Reflection.BindingFlags.Instance
                                                          | System.Reflection.BindingFlags.Public
                                                          | System.Reflection.BindingFlags.NonPublic);
                if (fieldInfo != null)
                {
                    break;
                }
            }
            if (fieldInfo == null)
            {
                // Reached only after every type in the chain, up to object, lacks the field.
                throw new FieldAccessException("Field " + fieldName + " was not found on type " + instance.GetType().ToString());
            }

            // 返回对象实例中字段的值
            object fieldValue = fieldInfo.GetValue(instance);
            return fieldValue;
        }
    }
}
