// Stand-in for FullInspector's FullSerializerSerializer: the serializer named as the type argument of the bases. Its
// work (reading FullInspector objects) is done by the rules Serializers/FullInspectorJson.cs adds to Resources.
namespace FullInspector
{
	public class FullSerializerSerializer
	{
	}
}
