namespace Spine.Unity {

	/// <summary>
	/// A unified interface for Spine.Unity SkeletonComponents.
	/// </summary>
	public interface ISkeletonComponent {
		/// <summary>
		/// Declared here, not inherited from IHasSkeletonDataAsset, so implementers must list that
		/// interface separately.
		/// </summary>
		SkeletonDataAsset SkeletonDataAsset { get; }
		Skeleton Skeleton { get; }
	}
}
