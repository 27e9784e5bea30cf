using Spine.Unity;

namespace Spine.Unity {
	/// <summary>
	/// An interface for SkeletonComponents with animation.
	/// Provides update events.
	/// </summary>
	public interface ISkeletonAnimation {
		/// <summary>
		/// Handlers receive an ISkeletonAnimation argument, so one handler can serve several
		/// components.
		/// </summary>
		event UpdateBonesDelegate UpdateLocal;
		event UpdateBonesDelegate UpdateWorld;
		event UpdateBonesDelegate UpdateComplete;

		Skeleton Skeleton { get; }
	}
}
