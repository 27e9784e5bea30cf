/*
 * Lets an implementer say whether it uses a sprite collection and force a rebuild.
 */
namespace tk2dRuntime {
    public interface ISpriteCollectionForceBuild {
        bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);
        void ForceBuild();
    }
}
