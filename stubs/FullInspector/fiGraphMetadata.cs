// Stand-in for FullInspector's fiGraphMetadata: the inspector's per-object editor metadata. Inspector drawing is
// inert here, so it holds nothing.
namespace FullInspector
{
	public class fiGraphMetadata
	{
	}
}
