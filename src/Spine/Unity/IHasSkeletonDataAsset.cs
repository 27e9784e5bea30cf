/*
 * Lets a type expose its SkeletonDataAsset through one read-only property.
 */
namespace Spine.Unity {
	public interface IHasSkeletonDataAsset {
		SkeletonDataAsset SkeletonDataAsset { get; }
	}
}
