using Newtonsoft.Json.Linq;

namespace peldador.Utils.JSON {
	/// <summary>
	/// A JSON object. Add with a collection initializer or one key at a time; a string converts to a
	/// value node.
	/// </summary>
	public class JSONClass : JSONNode, System.Collections.IEnumerable {
		public JSONClass() : base(new JObject()) {
		}

		internal JSONClass(JObject jsonObject) : base(jsonObject) {
		}

		/// <summary>
		/// Adding a key again replaces its value.
		/// </summary>
		public void Add(string aKey, JSONNode aItem) {
			((JObject)mToken)[aKey] = aItem.mToken;
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			foreach (JProperty property in ((JObject)mToken).Properties()) {
				yield return Wrap(property.Value);
			}
		}
	}
}
