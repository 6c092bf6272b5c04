using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace ElvaLia
{
	/// <summary>
	/// Typed reads from the dictionaries MiniJSON.Json.Deserialize gives (numbers arrive as long or
	/// double, lists as List&lt;object&gt;, objects as Dictionary&lt;string, object&gt;) and writes of
	/// single "tag":value pairs. A missing key, a null dictionary or a value of the wrong kind gives
	/// the default. Every writer ends its pair with a comma unless addComma is false, so callers
	/// chain pairs and strip the last comma before closing the braces.
	/// </summary>
	public static class JsonUtils
	{
		#region Deserialize

		public static bool DeserializeBoolParam(string tag, Dictionary<string, object> objectDict, bool defaultValue)
		{
			bool result = defaultValue;
			object value = GetValue(tag, objectDict);
			double number;

			if (value is bool)
			{
				result = (bool)value;
			}
			else if (value is string)
			{
				bool parsed;
				if (bool.TryParse((string)value, out parsed))
				{
					result = parsed;
				}
			}
			else if (TryGetNumber(value, out number))
			{
				result = number != 0;
			}

			return result;
		}

		public static string DeserializeStringParam(string tag, Dictionary<string, object> objectDict, string defaultValue = "")
		{
			object value = GetValue(tag, objectDict);
			string result = defaultValue;

			if (value is string)
			{
				result = (string)value;
			}
			else if (value is IConvertible)
			{
				// Numbers and bools are read as their JSON text.
				result = Convert.ToString(value, CultureInfo.InvariantCulture);
				if (value is bool)
				{
					result = result.ToLower();
				}
			}

			return result;
		}

		public static int DeserializeIntParam(string tag, Dictionary<string, object> objectDict, int defaultValue = 0)
		{
			double number;
			return TryGetNumber(GetValue(tag, objectDict), out number) ? (int)number : defaultValue;
		}

		public static float DeserializeFloatParam(string tag, Dictionary<string, object> objectDict, float defaultValue = 0f)
		{
			double number;
			return TryGetNumber(GetValue(tag, objectDict), out number) ? (float)number : defaultValue;
		}

		public static List<int> DeserializeIntListParam(string tag, Dictionary<string, object> objectDict, List<int> defaultValue)
		{
			List<object> values = GetValue(tag, objectDict) as List<object>;
			List<int> result = defaultValue;

			if (values != null)
			{
				result = new List<int>();
				foreach (object value in values)
				{
					double number;
					if (TryGetNumber(value, out number))
					{
						result.Add((int)number);
					}
				}
			}

			return result;
		}

		public static List<string> DeserializeStringListParam(string tag, Dictionary<string, object> objectDict, List<string> defaultValue)
		{
			List<object> values = GetValue(tag, objectDict) as List<object>;
			List<string> result = defaultValue;

			if (values != null)
			{
				result = new List<string>();
				foreach (object value in values)
				{
					if (value != null)
					{
						result.Add(Convert.ToString(value, CultureInfo.InvariantCulture));
					}
				}
			}

			return result;
		}

		/// <summary>
		/// The list under tag in a JSON text, {"tag":[...]} or wrapped once more as
		/// {"tag":{"tag":[...]}}; null when there is none.
		/// </summary>
		public static List<T> DeserializeTaggedList<T>(string tag, string json, T prototype) where T : ISerializableObject<T>
		{
			Dictionary<string, object> dict = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
			if (dict != null && dict.ContainsKey(tag) && dict[tag] is Dictionary<string, object>)
			{
				dict = dict[tag] as Dictionary<string, object>;
			}
			return DeserializeListParam<T>(tag, dict, prototype, null);
		}

		/// <summary>
		/// Each object of the list is read by prototype.Deserialize, so a subclass prototype gives
		/// subclass items. Entries that are not objects, or that read as null, are skipped.
		/// </summary>
		public static List<T> DeserializeListParam<T>(string tag, Dictionary<string, object> objectDict, T prototype, List<T> defaultValue = null) where T : ISerializableObject<T>
		{
			List<object> values = GetValue(tag, objectDict) as List<object>;
			List<T> result = defaultValue;

			if (values != null && prototype != null)
			{
				result = new List<T>();
				foreach (object value in values)
				{
					Dictionary<string, object> itemDict = value as Dictionary<string, object>;
					if (itemDict != null)
					{
						T item = prototype.Deserialize(itemDict);
						if (item != null)
						{
							result.Add(item);
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Reads the object under tag with prototype.Deserialize. When the key is missing or does not
		/// hold an object, defaultValue is returned, or the prototype itself when no default is given.
		/// </summary>
		public static T DeserializeSerializableParam<T>(string tag, Dictionary<string, object> objectDict, T prototype, T defaultValue = null) where T : class, ISerializableObject<T>
		{
			Dictionary<string, object> valueDict = GetValue(tag, objectDict) as Dictionary<string, object>;
			T result = (defaultValue != null) ? defaultValue : prototype;

			if (valueDict != null && prototype != null)
			{
				result = prototype.Deserialize(valueDict);
			}

			return result;
		}

		#endregion

		#region Serialize

		public static string SerializeBoolParam(string tag, bool value, bool addComma = true)
		{
			return SerializePair(tag, value ? "true" : "false", addComma);
		}

		public static string SerializeStringParam(string tag, string value, bool addComma = true)
		{
			return SerializePair(tag, Quote(value), addComma);
		}

		public static string SerializeIntParam(string tag, int value, bool addComma = true)
		{
			return SerializePair(tag, value.ToString(CultureInfo.InvariantCulture), addComma);
		}

		public static string SerializeFloatParam(string tag, float value, bool addComma = true)
		{
			return SerializePair(tag, value.ToString(CultureInfo.InvariantCulture), addComma);
		}

		public static string SerializeIntListParam(string tag, List<int> values, bool addComma = true)
		{
			string list = null;
			if (values != null)
			{
				List<string> items = new List<string>();
				foreach (int value in values)
				{
					items.Add(value.ToString(CultureInfo.InvariantCulture));
				}
				list = "[" + string.Join(",", items.ToArray()) + "]";
			}

			return SerializePair(tag, list, addComma);
		}

		public static string SerializeStringListParam(string tag, List<string> values, bool addComma = true)
		{
			string list = null;
			if (values != null)
			{
				List<string> items = new List<string>();
				foreach (string value in values)
				{
					items.Add(Quote(value));
				}
				list = "[" + string.Join(",", items.ToArray()) + "]";
			}

			return SerializePair(tag, list, addComma);
		}

		/// <summary>
		/// Writes "tag":[item,...] with each item's own Serialize; null items are left out.
		/// </summary>
		public static string SerializeListParam<T>(string tag, List<T> values, bool addComma = true) where T : ISerializableObject<T>
		{
			string list = null;
			if (values != null)
			{
				List<string> items = new List<string>();
				foreach (T value in values)
				{
					if (value != null)
					{
						items.Add(value.Serialize(value));
					}
				}
				list = "[" + string.Join(",", items.ToArray()) + "]";
			}

			return SerializePair(tag, list, addComma);
		}

		public static string SerializeSerializableParam<T>(string tag, T value, bool addComma = true) where T : class, ISerializableObject<T>
		{
			return SerializePair(tag, (value != null) ? value.Serialize(value) : null, addComma);
		}

		#endregion

		#region Helpers

		private static object GetValue(string tag, Dictionary<string, object> objectDict)
		{
			object value = null;
			if (objectDict != null && tag != null)
			{
				objectDict.TryGetValue(tag, out value);
			}
			return value;
		}

		private static bool TryGetNumber(object value, out double number)
		{
			number = 0;
			bool isNumber = false;

			if (value is string)
			{
				isNumber = double.TryParse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
			}
			else if (value is IConvertible && !(value is bool))
			{
				number = Convert.ToDouble(value, CultureInfo.InvariantCulture);
				isNumber = true;
			}

			return isNumber;
		}

		/// <summary>
		/// A null value is written as JSON null.
		/// </summary>
		private static string SerializePair(string tag, string jsonValue, bool addComma)
		{
			return Quote(tag) + ":" + (jsonValue ?? "null") + (addComma ? "," : string.Empty);
		}

		private static string Quote(string text)
		{
			if (text == null)
			{
				return null;
			}

			StringBuilder quoted = new StringBuilder("\"");
			foreach (char c in text)
			{
				switch (c)
				{
					case '"': quoted.Append("\\\""); break;
					case '\\': quoted.Append("\\\\"); break;
					case '\n': quoted.Append("\\n"); break;
					case '\r': quoted.Append("\\r"); break;
					case '\t': quoted.Append("\\t"); break;
					default:
						if (c < ' ')
						{
							quoted.Append("\\u").Append(((int)c).ToString("x4"));
						}
						else
						{
							quoted.Append(c);
						}
						break;
				}
			}

			return quoted.Append('"').ToString();
		}

		#endregion
	}
}
