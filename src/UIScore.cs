/*
 * Shows the total score and replays the add_score animation, faster during special attack states.
 * Instance is assigned in Start, so it reads null before the first Start runs.
 */
using UnityEngine;

public class UIScore : MonoBehaviour {
	
	
	public static UIScore Instance;

	public UILabel Tot_Score;
	public UILabel Add_Score;
	public Animation Ani_AddScore;
	void Start () 
	{
		Instance = this;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ShowTotScore( string _TotScore,string _AddScore )
	{
		// A zero or empty added amount skips the animation and sets the total label to 0, whatever
		// _TotScore holds.
		if(_AddScore != "0" && _AddScore != string.Empty)
		{
			Tot_Score.text = _TotScore;

			if(Ani_AddScore.IsPlaying("add_score"))
			{
				Ani_AddScore.Stop();
			}
			
			// 일반 배속 : Real 1.0배속, Scale 2.0배
			// Scale 2.0배에서 8배 빨라짐
			float speed;
			// At 60 fps, unscaledDeltaTime ≈ 0.0167 gives a speed of about 2.03; either special
			// state below overrides it to 10.
			speed = 2 + (2 * Time.unscaledDeltaTime);

			if(SpecialAttackManager.Instance.IsTheOneActive)
			{
				speed = 10;
			}
			else if (GameManager.Instance.m_Hero.m_IsDelayedStrikeActive) {
				speed = 10;
			}
			
			Ani_AddScore["add_score"].speed = speed ;
			Ani_AddScore.Play("add_score");
		}
		else
		{
			Tot_Score.text = "0";
		}
	}
}
