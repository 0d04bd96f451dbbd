using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;

namespace Dornerix.Common
{
    /// <summary>
    /// 文本文件读写：纯文本、XML 序列化，以及配置文件的可逆编码
    /// </summary>
    public static class TextOperate
    {
        /// <summary>
        /// 读取整个文本文件（UTF-8）
        /// </summary>
        public static string ReadText(string path)
        {
            return File.ReadAllText(path, Encoding.UTF8);
        }

        /// <summary>
        /// 写入文本文件（UTF-8），已有文件被覆盖
        /// </summary>
        public static void WriteText(string path, string text)
        {
            File.WriteAllText(path, text, Encoding.UTF8);
        }

        /// <summary>
        /// 从 XML 文件反序列化对象
        /// </summary>
        public static T ReadXML<T>(string path)
        {
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                return (T)CreateSerializer(typeof(T)).Deserialize(fs);
            }
        }

        /// <summary>
        /// 将对象序列化为 XML 文件，已有文件被覆盖
        /// </summary>
        public static void WriteXML<T>(string path, T obj)
        {
            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                CreateSerializer(typeof(T)).Serialize(fs, obj);
            }
        }

        /// <summary>
        /// XmlSerializer that leaves out the public fields marked [NonSerialized], as Json.NET
        /// does in the encoded mode, in the type and in every type its members hold
        /// </summary>
        private static XmlSerializer CreateSerializer(Type type)
        {
            XmlAttributeOverrides overrides = new XmlAttributeOverrides();
            IgnoreNonSerialized(type, overrides, new HashSet<Type>());
            return new XmlSerializer(type, overrides);
        }

        private static void IgnoreNonSerialized(Type type, XmlAttributeOverrides overrides, HashSet<Type> seen)
        {
            if (type.IsArray) type = type.GetElementType();
            if (type.IsPrimitive || type == typeof(string) || !seen.Add(type)) return;
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!field.IsNotSerialized) IgnoreNonSerialized(field.FieldType, overrides, seen);
                else if (overrides[field.DeclaringType, field.Name] == null) overrides.Add(field.DeclaringType, field.Name, new XmlAttributes { XmlIgnore = true });
            }
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                IgnoreNonSerialized(property.PropertyType, overrides, seen);
            }
        }

        /// <summary>
        /// 配置文件的编码：UTF-8 字节的 Base64 文本，Decrypt 还原
        /// </summary>
        public static string EncrptStr(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        /// <summary>
        /// 还原 EncrptStr 编码的文本
        /// </summary>
        public static string Decrypt(string text)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(text));
        }
    }
}
