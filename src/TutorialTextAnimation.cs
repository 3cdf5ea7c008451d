using UnityEngine;

/// <summary>
/// Typewriter text: ShowText reveals the text on the label a character at a time, in unscaled time
/// so it runs while the game is paused or slowed.
/// </summary>
public class TutorialTextAnimation : MonoBehaviour
{
	public float m_fCharTime = 0.03f;

	UILabel m_Label;
	string m_Text;
	string m_Shown;
	float m_fTime;

	public bool IsLabelAni
	{
		get { return m_Label != null; }
	}

	public void ShowText(UILabel label, string text)
	{
		m_Label = label;
		m_Text = text;
		m_Shown = string.Empty;
		m_fTime = 0f;
		label.text = m_Shown;
	}

	public void SkipText()
	{
		if (m_Label == null) return;
		m_Label.text = m_Text;
		m_Label = null;
	}

	void Update()
	{
		if (m_Label == null) return;
		// Someone else wrote the label: stop so that a late tick does not overwrite it.
		if (m_Label.text != m_Shown)
		{
			m_Label = null;
			return;
		}
		m_fTime += Time.unscaledDeltaTime;
		int count = Mathf.Min(m_Text.Length, (int)(m_fTime / m_fCharTime));
		m_Shown = m_Text.Substring(0, count);
		m_Label.text = m_Shown;
		if (count == m_Text.Length) m_Label = null;
	}
}
