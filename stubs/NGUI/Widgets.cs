// Stand-in for the NGUI widgets that the scripts use, not NGUI itself: only the members they call
// and what those members do; nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISprite : MonoBehaviour
{
}

public class UIAnchor : MonoBehaviour
{
	public Vector2 relativeOffset = Vector2.zero;
}

public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	float mValue = 1f;

	/// <summary>From 0 to 1; a change sends functionName with the new value to eventReceiver.</summary>
	public float sliderValue
	{
		get { return mValue; }
		set
		{
			float val = value < 0f ? 0f : (value > 1f ? 1f : value);
			if (mValue == val) return;
			mValue = val;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName)) eventReceiver.SendMessage(functionName, mValue);
		}
	}
}

public class UIButtonColor : MonoBehaviour
{
	public bool isToggled;

	/// <summary>A press toggles the button; a release or a refresh leaves it as it is.</summary>
	void OnPress (bool isPressed)
	{
		if (isPressed) isToggled = !isToggled;
	}

	void OnHover (bool isOver)
	{
	}
}
