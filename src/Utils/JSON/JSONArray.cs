using Newtonsoft.Json.Linq;

namespace peldador.Utils.JSON {
	/// <summary>
	/// A JSON array, read by index.
	/// </summary>
	public class JSONArray : JSONNode {
		internal JSONArray(JArray jsonArray) : base(jsonArray) {
		}

		public int Count {
			get {
				return ((JArray)mToken).Count;
			}
		}

		public JSONNode this[int aIndex] {
			get {
				return Wrap(((JArray)mToken)[aIndex]);
			}
		}
	}
}
