/*
 * Lets a type expose its ISkeletonComponent through one read-only property.
 */
namespace Spine.Unity {
	public interface IHasSkeletonComponent {
		ISkeletonComponent SkeletonComponent { get; }
	}
}
