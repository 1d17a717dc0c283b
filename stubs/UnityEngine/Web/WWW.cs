// Stand-in for the Unity engine: WWW, a web request. Only this machine is reached: a request to any other host
// fails at once with error set; one to localhost is really sent. A coroutine that yields it waits until isDone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
	public class WWW : IEnumerator
	{
		private static readonly List<WWW> sRequests = new List<WWW>();
		private static readonly HttpClient sClient = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		private readonly string mUrl;
		private readonly byte[] mPostData;
		private string mError;
		private byte[] mBytes = new byte[0];

		// Stand-in only: every request made, in order, for a host or test to read.
		public static IList<WWW> requests { get { return sRequests.AsReadOnly(); } }

		public WWW(string url) : this(url, null) {
		}

		// A POST of postData when it is given, else a GET.
		public WWW(string url, byte[] postData) {
			mUrl = url;
			mPostData = postData;
			sRequests.Add(this);
			Send();
		}

		public string url { get { return mUrl; } }

		// Stand-in only: the body that was posted, or null for a GET.
		public byte[] postData { get { return mPostData; } }

		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }

		// Null when the request succeeded.
		public string error { get { return mError; } }

		public string text { get { return System.Text.Encoding.UTF8.GetString(mBytes); } }

		object IEnumerator.Current { get { return null; } }

		bool IEnumerator.MoveNext() {
			return !isDone;
		}

		void IEnumerator.Reset() {
		}

		private void Send() {
			Uri address;
			if (!Uri.TryCreate(mUrl, UriKind.Absolute, out address) || (address.Scheme != "http" && address.Scheme != "https")) {
				mError = "Malformed URL: " + mUrl;
				return;
			}
			if (!address.IsLoopback) {
				mError = "Cannot resolve destination host: " + address.Host + " (only this machine is reachable)";
				return;
			}
			try {
				HttpResponseMessage response;
				if (mPostData != null) {
					ByteArrayContent body = new ByteArrayContent(mPostData);
					body.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
					response = sClient.PostAsync(address, body).GetAwaiter().GetResult();
				} else {
					response = sClient.GetAsync(address).GetAwaiter().GetResult();
				}
				using (response) {
					mBytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					if (!response.IsSuccessStatusCode) {
						mError = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			} catch (Exception exception) {
				mError = exception.Message;
			}
		}
	}
}
