/*
 * Lets a type expose its SkeletonRenderer through one read-only property.
 */
namespace Spine.Unity {
	public interface IHasSkeletonRenderer {
		SkeletonRenderer SkeletonRenderer { get; }
	}
}
