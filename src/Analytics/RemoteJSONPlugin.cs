/*
 * Sends each parsed analytics event to a fixed URL as a form POST. The form carries device model,
 * OS, device identifier, a has-parameters flag, the event JSON and, when one was given, the app
 * version. The request runs as a coroutine started through the caller's builder, and any request
 * error is reported through OnError.
 */
using System.Collections;
using peldador.Utils.JSON;
using UnityEngine;

namespace peldador.Analytics
{
	public class RemoteJSONPlugin : BaseJSONPlugin
	{
		/// <summary>
		/// The caller decides where the request coroutine runs, for example by passing a
		/// MonoBehaviour's StartCoroutine.
		/// </summary>
		public delegate Coroutine CoroutineBuilder (IEnumerator request);
		public delegate void ErrorHandler(string error);
		
		public event ErrorHandler OnError;
		
		private const string DEVICE_MODEL_KEY = "deviceModel";
		private const string DEVICE_OPERATING_SYSTEM = "deviceOS";
		private const string DEVICE_UNIQUE_IDENTIFIER_KEY = "deviceUniqueIdentifier";
		private const string APP_VERSION_KEY = "appVersion";
		private const string JSON_OBJECT_KEY = "jsonObject";
		private const string HAS_PARAMETERS_KEY = "hasParameters";
		
		private string mUrl;
		private float? mAppVersion;
		private CoroutineBuilder mCoroutineBuilder;
		
		public RemoteJSONPlugin(string url, CoroutineBuilder coroutineBuilder, float? appVersion)
		{		
			mUrl = url;
			mAppVersion = appVersion;
			mCoroutineBuilder =  coroutineBuilder;
		}
		
		protected override void OnEventParsed (JSONClass jsonObject, bool hasParameters)
		{
			mCoroutineBuilder(this.BuildRequest(jsonObject, hasParameters));
		}
		
		private IEnumerator BuildRequest(JSONClass jsonObject, bool hasParameters)
		{	
			WWWForm parametersForm = new WWWForm();
			parametersForm.AddField(DEVICE_MODEL_KEY, SystemInfo.deviceModel, System.Text.Encoding.UTF8);
			parametersForm.AddField(DEVICE_OPERATING_SYSTEM, SystemInfo.operatingSystem, System.Text.Encoding.UTF8);
			parametersForm.AddField(DEVICE_UNIQUE_IDENTIFIER_KEY, SystemInfo.deviceUniqueIdentifier, System.Text.Encoding.UTF8);
			
			// The flag is sent as 1 or 0, not as true or false.
			parametersForm.AddField(HAS_PARAMETERS_KEY, hasParameters ? 1 : 0);
			parametersForm.AddField(JSON_OBJECT_KEY, jsonObject.ToString(), System.Text.Encoding.UTF8);
			
			// With a null appVersion, the field is omitted entirely rather than sent empty.
			if(mAppVersion.HasValue)
			{
				parametersForm.AddField(APP_VERSION_KEY, mAppVersion.Value.ToString());	
			}
			
			// Because form data is supplied, WWW sends this request as a POST.
			WWW request = new WWW(mUrl, parametersForm.data);
			yield return request;

			string errorMessage = request.error;
				
			// Errors are only surfaced if something subscribed to OnError; with no subscriber a
			// failed request is dropped silently.
			if(!string.IsNullOrEmpty(errorMessage) && OnError != null)
			{
				OnError(errorMessage);
			}
		}
	}
}
