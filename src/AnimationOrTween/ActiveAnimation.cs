using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// This enum describes what needs to be done after the animation has finished playing.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// The values are signs: Toggle at 0 flips the current direction instead of forcing one.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// Condition that needs to be met in order for the disable to work.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Values match Direction's signs, so a condition can be compared with the finished play
		/// direction.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	/// <summary>
	/// Whether it's necessary to enable a game object prior to playing its animation.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}

	/// <summary>
	/// Type of trigger used with the Animation system.
	/// </summary>

	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
	}
}
