/*
 * Object that reports whether it uses a given sprite collection and can force a rebuild.
 */
namespace tk2dRuntime  {
	public interface ISpriteCollectionForceBuild {
		bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);
		void ForceBuild();
	}
}
