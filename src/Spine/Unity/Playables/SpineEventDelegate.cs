/*
 * Declares a callback type that receives a single Spine Event.
 */
namespace Spine.Unity.Playables {
	public delegate void SpineEventDelegate (Event e);
}
