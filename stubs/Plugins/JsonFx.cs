// Stands in for the JsonFx.Json library (JsonWriter.Serialize, JsonReader.Deserialize), handing on to Newtonsoft.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace JsonFx.Json
{
	public static class JsonWriter
	{
		public static string Serialize(object value)
		{
			return JsonConvert.SerializeObject(value, JsonReader.settings);
		}
	}

	public static class JsonReader
	{
		// Fields only (the data classes' properties are computed or save on set); a Stack keeps its order.
		internal static readonly JsonSerializerSettings settings = new JsonSerializerSettings {
			ContractResolver = new FieldResolver(),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			Converters = { new StackConverter() }
		};

		public static T Deserialize<T>(string value)
		{
			return JsonConvert.DeserializeObject<T>(value, settings);
		}
	}

	class FieldResolver : DefaultContractResolver
	{
		protected override List<MemberInfo> GetSerializableMembers(Type type)
		{
			return type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).ToList<MemberInfo>();
		}

		protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
		{
			JsonProperty property = base.CreateProperty(member, memberSerialization);
			property.Readable = property.Writable = true;
			return property;
		}
	}

	// Writes a Stack bottom first, so reading it back (pushing in order) restores the top.
	class StackConverter : JsonConverter
	{
		public override bool CanRead { get { return false; } }

		public override bool CanConvert(Type type)
		{
			return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Stack<>);
		}

		public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, ((IEnumerable)value).Cast<object>().Reverse().ToArray());
		}

		public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type type, object existing, JsonSerializer serializer)
		{
			throw new NotSupportedException();
		}
	}
}
