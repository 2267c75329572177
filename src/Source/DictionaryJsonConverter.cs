/*
 * Converts generic dictionaries to and from JSON arrays of objects with "Key" and "Value"
 * properties, so keys of any type the serializer handles can be written. WriteJson emits one such
 * object per entry. ReadJson walks the array and passes each object to ReadEntry, which
 * deserializes both parts through the same serializer and adds the pair.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

public class DictionaryJsonConverter : JsonConverter
{
	public override object ReadJson(JsonReader reader, Type type, object existingValue, JsonSerializer serializer)
	{
		if (!this.CanConvert(type))
		{
			throw new Exception(string.Format("This converter is not for {0}.", type));
		}
		// Argument 0 is the key type and 1 the value type; a concrete Dictionary is built even
		// when the declared type is the interface.
		Type keyType = type.GetGenericArguments()[0];
		Type valueType = type.GetGenericArguments()[1];
		Type dictionaryType = typeof(Dictionary<, >).MakeGenericType(new Type[]
		{
			keyType,
			valueType
		});
		System.Collections.IDictionary dictionary = (System.Collections.IDictionary)Activator.CreateInstance(dictionaryType);
		// A JSON null yields null, not the empty dictionary created above.
		if (reader.TokenType == JsonToken.Null)
		{
			return null;
		}
		// Reading starts from the StartArray token and returns at EndArray.
		while (reader.Read())
		{
			if (reader.TokenType == JsonToken.EndArray)
			{
				return dictionary;
			}
			if (reader.TokenType == JsonToken.StartObject)
			{
				ReadEntry(reader, dictionary, serializer, keyType, valueType);
			}
		}
		return dictionary;
	}

	public override bool CanConvert(Type objectType)
	{
		return objectType.IsGenericType && (objectType.GetGenericTypeDefinition() == typeof(IDictionary<, >) || objectType.GetGenericTypeDefinition() == typeof(Dictionary<, >));
	}

	public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
	{
		System.Collections.IDictionary dictionary = (System.Collections.IDictionary)value;
		writer.WriteStartArray();
		foreach (object key in dictionary.Keys)
		{
			writer.WriteStartObject();
			writer.WritePropertyName("Key");
			serializer.Serialize(writer, key);
			writer.WritePropertyName("Value");
			serializer.Serialize(writer, dictionary[key]);
			writer.WriteEndObject();
		}
		writer.WriteEndArray();
	}

	private void ReadEntry(JsonReader reader, System.Collections.IDictionary dictionary, JsonSerializer serializer, Type keyType, Type valueType)
	{
		object key = null;
		object entryValue = null;
		while (reader.Read())
		{
			// An entry is added only once a Key was read; Add throws on a duplicate key.
			if (reader.TokenType == JsonToken.EndObject && key != null)
			{
				dictionary.Add(key, entryValue);
				return;
			}
			string propertyName = reader.Value.ToString();
			if (propertyName == "Key")
			{
				// Advances from the property name onto its value before deserializing.
				reader.Read();
				key = serializer.Deserialize(reader, keyType);
			}
			else if (propertyName == "Value")
			{
				reader.Read();
				entryValue = serializer.Deserialize(reader, valueType);
			}
		}
	}
}
