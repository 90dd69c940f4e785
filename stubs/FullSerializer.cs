// Stand-in for FullSerializer, handing the work on to Newtonsoft.Json: public fields, non-public
// fields marked [SerializeField] and public auto-properties, never [NonSerialized]; enums by name;
// an object met twice is written once and referenced ($id/$ref), so it is one object again when read.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace FullSerializer
{
    public sealed class fsData
    {
        internal readonly JToken token;
        internal fsData(JToken token) { this.token = token; }
    }

    /// <summary>
    /// Empty in this stub, with no success flag or messages, unlike FullSerializer, whose fsResult
    /// reports success, failure and warnings.
    /// </summary>
    public struct fsResult { }

    public static class fsJsonParser
    {
        public static fsData Parse(string input) => new fsData(JToken.Parse(input));
    }

    public static class fsJsonPrinter
    {
        public static string CompressedJson(fsData data) => data.token.ToString(Formatting.None);
    }

    public class fsSerializer
    {
        class Resolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                for (var t = objectType; t != null && t != typeof(object); t = t.BaseType)
                {
                    const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                    foreach (var f in t.GetFields(flags))
                        if (!f.IsNotSerialized && !f.Name.Contains("<") && (f.IsPublic || f.IsDefined(typeof(UnityEngine.SerializeField), true)))
                            members.Add(f);
                    foreach (var p in t.GetProperties(flags))
                        if (p.GetMethod != null && p.GetMethod.IsPublic && p.SetMethod != null && p.GetIndexParameters().Length == 0
                            && t.GetField("<" + p.Name + ">k__BackingField", flags) != null)
                            members.Add(p);
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = true; p.Writable = true;
                return p;
            }
        }

        static readonly JsonSerializer json = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new Resolver(),
            Converters = { new StringEnumConverter() },
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            PreserveReferencesHandling = PreserveReferencesHandling.Objects,
        });

        /// <summary>
        /// Any exception here is swallowed: data becomes JSON null and the same empty result comes
        /// back, so a failure cannot be told from a success.
        /// </summary>
        public fsResult TrySerialize<T>(T instance, out fsData data)
        {
            try { data = new fsData(instance == null ? JValue.CreateNull() : JToken.FromObject(instance, json)); return new fsResult(); }
            catch (Exception) { data = new fsData(JValue.CreateNull()); return new fsResult(); }
        }

        /// <summary>
        /// Exceptions are swallowed and nothing reports them, and a Populate that throws part way
        /// can leave the instance partly filled.
        /// </summary>
        public fsResult TryDeserialize<T>(fsData data, ref T instance)
        {
            try
            {
                if (instance != null && !typeof(T).IsValueType && data.token is JContainer)
                    using (var reader = data.token.CreateReader()) json.Populate(reader, instance);
                else
                    instance = data.token.ToObject<T>(json);
                return new fsResult();
            }
            catch (Exception) { return new fsResult(); }
        }
    }
}
