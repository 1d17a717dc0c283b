// Stand-in for FullInspector's editor metadata storage: fiBaseStorageComponent<T> (a component keeping one T per
// inspected object), fiGraphMetadataSerializer<T> (the saved form of a metadata graph) and
// fiPersistentEditorStorageMetadataProvider<TItem, TStorage>. The inspector is inert, so nothing is restored.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FullInspector.Internal
{
	public class fiBaseStorageComponent<T> : MonoBehaviour
	{
		public Dictionary<UnityEngine.Object, T> Data = new Dictionary<UnityEngine.Object, T>();
	}

	[Serializable]
	public class fiGraphMetadataSerializer<TPersistentData> where TPersistentData : IGraphMetadataItemPersistent
	{
	}

	public class fiPersistentEditorStorageMetadataProvider<TItem, TStorage> : fiIPersistentMetadataProvider
		where TItem : IGraphMetadataItemPersistent, new()
	{
		public void RestoreData(UnityEngine.Object target) {
		}

		public void Reset(UnityEngine.Object target) {
		}

		public Type MetadataType {
			get { return typeof(TItem); }
		}
	}
}
