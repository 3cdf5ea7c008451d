using UnityEngine;

/// <summary>
/// Click hook the tutorial puts on a button: the click still reaches the button's own handler and
/// also advances the tutorial.
/// </summary>
public class TutorialButtonClick : MonoBehaviour
{
	void OnClick()
	{
		TutorialUICustom.Instance.ClickText();
	}
}
