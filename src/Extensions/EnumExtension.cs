/*
 * Turns an enum type into a list of name/value pairs for display, one pair per value returned by
 * Enum.GetValues. The four methods differ only in the key text: the member name, the numeric value
 * plus the name, the Description attribute text, or the numeric value plus that text. The value
 * half of each pair is the enum value cast to TValueType.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Garretor.Dispenser.Extensions
{
    /// <summary>
    /// 扩展方法
    /// </summary>
    public static class EnumExtension
    {
        /// <summary>
        /// 转换成列表
        /// </summary>
        /// <returns></returns>
        public static IList<KeyValuePair<string, TValueType>> ToList<TEnumType, TValueType>()
            where TEnumType : Enum
        {
            var items = new List<KeyValuePair<string, TValueType>>();

            foreach (var item in Enum.GetValues(typeof(TEnumType)))
            {
                // (TValueType)item unboxes the enum, so TValueType must be the enum type or its
                // underlying type; any other type, such as long for an int enum, throws
                // InvalidCastException.
                items.Add(new KeyValuePair<string, TValueType>(item.ToString(), (TValueType)item));
            }
            return items;
        }

        /// <summary>
        /// 转换成列表
        /// </summary>
        /// <returns></returns>
        public static IList<KeyValuePair<string, TValueType>> ToNumList<TEnumType, TValueType>()
            where TEnumType : Enum
        {
            var items = new List<KeyValuePair<string, TValueType>>();

            foreach (var item in Enum.GetValues(typeof(TEnumType)))
            {
                // The key is "value:name"; for a member Red = 1 with TValueType int, the key is
                // "1:Red". When TValueType is the enum type itself, {0} formats as the name, which
                // gives "Red:Red".
                items.Add(new KeyValuePair<string, TValueType>(string.Format("{0}:{1}", (TValueType)item, item), (TValueType)item));
            }
            return items;
        }

        /// <summary>
        /// 转换成列表
        /// </summary>
        /// <typeparam name="TEnumType"></typeparam>
        /// <typeparam name="TValueType"></typeparam>
        /// <returns></returns>
        public static IList<KeyValuePair<string, TValueType>> ToDescList<TEnumType, TValueType>()
       where TEnumType : Enum
        {
            var items = new List<KeyValuePair<string, TValueType>>();

            foreach (var item in Enum.GetValues(typeof(TEnumType)))
            {
                var fieldText = item.ToString();
                // Looks up the public static field behind the member by its name so its attributes
                // can be read. A member without a Description attribute keeps its plain name as
                // the key.
                var fi = item.GetType().GetField(fieldText);
                var attrs = fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (null != attrs && attrs.Length != 0 && attrs[0] is DescriptionAttribute desc)
                {
                    fieldText = desc.Description;
                }
                items.Add(new KeyValuePair<string, TValueType>(fieldText, (TValueType)item));
            }
            return items;
        }

        /// <summary>
        /// 转换成列表
        /// </summary>
        /// <typeparam name="TEnumType"></typeparam>
        /// <typeparam name="TValueType"></typeparam>
        /// <returns></returns>
        public static IList<KeyValuePair<string, TValueType>> ToNumDescList<TEnumType, TValueType>()
        where TEnumType : Enum
        {
            var items = new List<KeyValuePair<string, TValueType>>();

            foreach (var item in Enum.GetValues(typeof(TEnumType)))
            {
                var fieldText = item.ToString();
                var fi = item.GetType().GetField(fieldText);
                var attrs = fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (null != attrs && attrs.Length != 0 && attrs[0] is DescriptionAttribute desc)
                {
                    fieldText = desc.Description;
                }
                // Same lookup as ToDescList, then the value is put in front: a member Red = 1
                // described as "Colour red" yields the key "1:Colour red".
                items.Add(new KeyValuePair<string, TValueType>(string.Format("{0}:{1}", (TValueType)item, fieldText), (TValueType)item));
            }
            return items;
        }
    }
}
