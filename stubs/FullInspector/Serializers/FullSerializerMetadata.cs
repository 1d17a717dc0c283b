// Stand-in for FullInspector's FullSerializerMetadata: describes the FullSerializer serializer, and its opt-in and
// opt-out marks are the ones the loading rules (FullInspectorJson.cs) follow.
using System;
using UnityEngine;

namespace FullInspector.Serializers.FullSerializer
{
	public class FullSerializerMetadata : fiISerializerMetadata
	{
		private static readonly Guid sGuid = new Guid("5b1d7a2e-3c4f-4e0a-9a61-2f8c7d3e9b10");

		public Guid SerializerGuid {
			get { return sGuid; }
		}

		public Type SerializerType {
			get { return typeof(FullSerializerSerializer); }
		}

		public Type[] SerializationOptInAnnotationTypes {
			get { return new[] { typeof(SerializeField) }; }
		}

		public Type[] SerializationOptOutAnnotationTypes {
			get { return new[] { typeof(NonSerializedAttribute) }; }
		}
	}
}
