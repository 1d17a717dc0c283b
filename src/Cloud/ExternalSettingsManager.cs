using System;
using System.Collections;
using peldador.Utils.JSON;
using UnityEngine;

namespace peldador.Cloud
{	
	public class ExternalSettingsManager : MonoBehaviour
	{
		private const string REQUEST_URL_FORMAT = "http://{0}/{1}/cloudTag";
		
		private static ExternalSettingsManager _sInstance;
		private static HardcodedSettingsObject sDefaultSettingsObject;
		private static JSONSettingsObject sServerSettingsObject;
		
		/// <summary>
		/// While this is null, every resume from pause triggers a fetch.
		/// </summary>
		public static Func<bool> ShouldUpdateExternalSettingsAfterUnpauseHandler
		{
			get;
			set;	
		}
		
		public static ExternalSettingsManager Instance
		{
			get
			{
				return ExternalSettingsManager._sInstance;	
			}	
		}
		
		public ISettingsObject SettingsObject
		{
			get
			{
				// The settings last fetched from the server; until then the defaults passed to Initialize,
				// or null before it is called.
				if(ExternalSettingsManager.sServerSettingsObject != null)
				{
					return ExternalSettingsManager.sServerSettingsObject;
				}
				return ExternalSettingsManager.sDefaultSettingsObject;
			}
		}

		private void OnApplicationPause(bool pauseStatus)
		{
			// A false pauseStatus means the application has just resumed.
			if(!pauseStatus)
			{	
				bool shouldContinue = true;
				
				if(ShouldUpdateExternalSettingsAfterUnpauseHandler != null)
				{
					shouldContinue = ShouldUpdateExternalSettingsAfterUnpauseHandler();
				}
				
				if(shouldContinue)
				{					
					UpdateFromServer();
				}
			}
		}
		
		public static void Initialize(HardcodedSettingsObject defaultSettingsTable)
		{
			// Each call creates a new GameObject named after this class and replaces the static
			// instance.
			ExternalSettingsManager._sInstance = new GameObject(typeof(ExternalSettingsManager).Name).AddComponent<ExternalSettingsManager>();
			MonoBehaviour.DontDestroyOnLoad(ExternalSettingsManager._sInstance.gameObject);	
			ExternalSettingsManager.sDefaultSettingsObject = defaultSettingsTable;
			// Clearing the server settings makes SettingsObject return the new defaults until the
			// next successful fetch.
			ExternalSettingsManager.sServerSettingsObject = null;
		}
		
		public void UpdateFromServer()
		{
			// Without a game id and host there is no server to ask.
			if(!CloudIdentification.IsInitialized)
			{
				return;
			}
			
			string requestUrl = string.Format(REQUEST_URL_FORMAT, CloudIdentification.Host, CloudIdentification.GameId);
			// The fetch is asynchronous, so SettingsObject keeps returning the previous settings
			// until the response arrives.
			StartCoroutine(FetchSettings(requestUrl));
		}
		
		/// <summary>
		/// A failed request keeps the settings served until then.
		/// </summary>
		private IEnumerator FetchSettings(string requestUrl)
		{
			WWW request = new WWW(requestUrl);
			yield return request;
			
			if(!string.IsNullOrEmpty(request.error))
			{
				Debug.LogWarning("External settings not updated: " + request.error);
				yield break;
			}
			
			ExternalSettingsManager.sServerSettingsObject = new JSONSettingsObject(JSONNode.Parse(request.text));
		}
	}
}
