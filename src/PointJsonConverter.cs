/*
 * Writes a Point as a JSON object with integer X, Y and Z properties and reads the same shape
 * back.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class PointJsonConverter : JsonConverter
{
	public override bool CanConvert(Type objectType)
	{
		// Only Point itself is claimed; typeof(Point?) is a different type and does not match.
		return objectType == typeof(Point);
	}

	public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
	{
		Point point = (Point)value;
		writer.WriteStartObject();
		writer.WritePropertyName("X");
		writer.WriteValue(point.X);
		writer.WritePropertyName("Y");
		writer.WriteValue(point.Y);
		writer.WritePropertyName("Z");
		writer.WriteValue(point.Z);
		writer.WriteEndObject();
	}

	public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
	{
		// The whole object is loaded first, so the order of its properties does not matter.
		JObject obj = JObject.Load(reader);
		return new Point((int)obj["X"], (int)obj["Y"], (int)obj["Z"]);
	}
}
