using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace peldador.Utils.JSON {
	/// <summary>
	/// A node of a JSON tree, SimpleJSON's API over a Newtonsoft.Json token. Objects are JSONClass,
	/// arrays JSONArray, and the other values plain nodes. Reading a key that is not there gives an
	/// empty node, whose Value is "" and whose numbers are 0.
	/// </summary>
	public class JSONNode {
		internal readonly JToken mToken;

		internal JSONNode(JToken token) {
			mToken = token;
		}

		/// <summary>
		/// Strings stay strings: dates are not read as dates.
		/// </summary>
		public static JSONNode Parse(string aJSON) {
			using (JsonTextReader reader = new JsonTextReader(new StringReader(aJSON)) { DateParseHandling = DateParseHandling.None }) {
				return Wrap(JToken.ReadFrom(reader));
			}
		}

		internal static JSONNode Wrap(JToken token) {
			if (token is JObject) {
				return new JSONClass((JObject)token);
			}
			if (token is JArray) {
				return new JSONArray((JArray)token);
			}
			return new JSONNode(token);
		}

		public static implicit operator JSONNode(string s) {
			return new JSONNode(new JValue(s));
		}

		public JSONNode this[string aKey] {
			get {
				JObject jsonObject = mToken as JObject;
				return Wrap(jsonObject == null ? null : jsonObject[aKey]);
			}
		}

		/// <summary>
		/// A string as it is, another value as its JSON literal; "" for an object, an array or a missing node.
		/// </summary>
		public string Value {
			get {
				JValue value = mToken as JValue;
				if (value == null || value.Type == JTokenType.Null) {
					return "";
				}
				return value.Type == JTokenType.String ? (string)value.Value : value.ToString(Formatting.None);
			}
		}

		public int AsInt {
			get {
				int result;
				return int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : 0;
			}
		}

		public float AsFloat {
			get {
				float result;
				return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : 0f;
			}
		}

		public double AsDouble {
			get {
				double result;
				return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : 0d;
			}
		}

		/// <summary>
		/// "true" or "false" read as such; any other non-empty value is true.
		/// </summary>
		public bool AsBool {
			get {
				bool result;
				return bool.TryParse(Value, out result) ? result : !string.IsNullOrEmpty(Value);
			}
		}

		/// <summary>
		/// Null when the node is not an array.
		/// </summary>
		public JSONArray AsArray {
			get {
				return this as JSONArray;
			}
		}

		/// <summary>
		/// The node as compact JSON text.
		/// </summary>
		public override string ToString() {
			return mToken == null ? "" : mToken.ToString(Formatting.None);
		}
	}
}
