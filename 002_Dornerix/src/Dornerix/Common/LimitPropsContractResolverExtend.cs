/*
 * Filters each type's properties after Json.NET has built them, so only listed properties are
 * written, or only unlisted ones when retain is false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Dornerix.Common
{
    /// <summary>
    /// 按 "类型名.Json属性名" 过滤序列化属性：retain 为 true 时只保留列出的属性，为 false 时去掉列出的属性
    /// </summary>
    public class LimitPropsContractResolverExtend : DefaultContractResolver
    {
        private readonly HashSet<string> props;
        private readonly bool retain;

        public LimitPropsContractResolverExtend(string[] props, bool retain = true)
        {
            this.props = new HashSet<string>(props);
            this.retain = retain;
        }

        protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
        {
            IList<JsonProperty> list = base.CreateProperties(type, memberSerialization);
            // The key joins the declaring type's short name and the JSON name. A property renamed
            // by an attribute is therefore listed under its JSON name.
            return list.Where(p => props.Contains(p.DeclaringType.Name + "." + p.PropertyName) == retain).ToList();
        }
    }
}
