// Stand-in for the Unity engine: WWWForm, form fields sent as the body of a POST.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		private readonly List<string> mFields = new List<string>();

		public void AddField(string fieldName, string value) {
			AddField(fieldName, value, Encoding.UTF8);
		}

		public void AddField(string fieldName, string value, Encoding e) {
			mFields.Add(System.Web.HttpUtility.UrlEncode(fieldName, e) + "=" + System.Web.HttpUtility.UrlEncode(value ?? string.Empty, e));
		}

		public void AddField(string fieldName, int i) {
			AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		// The fields url-encoded as name=value pairs joined by '&'.
		public byte[] data {
			get {
				return Encoding.ASCII.GetBytes(string.Join("&", mFields));
			}
		}
	}
}
