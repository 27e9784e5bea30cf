/*
 * Exposes an AnimationState through one read-only property for implementing components.
 */
namespace Spine.Unity {
	public interface IAnimationStateComponent {
		AnimationState AnimationState { get; }
	}
}
