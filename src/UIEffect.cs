/*
 * Drives the in-game UI effects through a static Instance set in Awake: the death splat, thrill
 * banner, combo counter and its animations, floating score texts, fever start, friend continue,
 * super-skill button and victory banner. Start caches the thrill banner's position and the combo
 * objects' first scales, which later calls restore. Start also creates the two HUDText objects
 * under HUDRoot. The combo display calls SetComboEffect for each hit and SetEndComboEffect once at
 * the end; bComBom lets the end clip play only after a combo was shown. Clear resets the combo,
 * splat and victory banner together.
 */
using UnityEngine;

public class UIEffect : MonoBehaviour
{
	public static UIEffect Instance;

	public GameObject m_SuperSkill_TouchButton;

	public GameObject m_Effect_Splat;
	public GameObject m_UIThrill;
	public SpriteRenderer m_UIThrillSpriteRenderer;
	public Sprite[] m_UIThrillSprite;
	public Sprite m_UIThrillSprite_LastHit;

	public GameObject m_ComboEffect;
	public GameObject m_ComboLastEffect;
	public GameObject m_ComboCount_Obj;
	public UILabel m_ComboCount;
	public GameObject m_Combo_Scale_Obj;

	public GameObject m_ComboBackLableObj;

	float m_fComboCountScale;

	public GameObject m_FeverStartEffect;

	public GameObject m_FriendContinue;

	public GameObject m_HUDTextPrefab;

	public int m_ScoreFontSize = 10;

	public Transform m_ScorePos;

	public int m_AddScoreFontSize = 8;

	public Transform m_AddScorePos;

	public Color m_ScoreColor = Color.magenta;

	public Color m_AddScoreColor = Color.magenta;
	
	public GameObject m_Victory;
	
	public UILabel m_Victory_F;

	public UILabel m_Victory_B;
	
	private HUDText m_HUDTextScore;
	
	private HUDText m_HUDTextAddScore;
	
	private float fUIThrill_PositionX;

	private float fUIThrill_PositionY;

	private float m_fComboBackScale;

	private Animation ComboAni;

	private bool bComBom;

	private void Awake()
	{
		UIEffect.Instance = this;
		// The combo Animation is fetched in Awake, so PlayComboAni and SetCombomScale can use it
		// from other objects' Start.
		this.ComboAni = this.m_ComboEffect.GetComponent<Animation>();
	}

	private void Start()
	{
		this.fUIThrill_PositionX = this.m_UIThrill.transform.localPosition.x;
		this.fUIThrill_PositionY = this.m_UIThrill.transform.localPosition.y;
		this.m_fComboCountScale = this.m_Combo_Scale_Obj.transform.localScale.x;
		this.m_fComboBackScale = this.m_ComboBackLableObj.transform.localScale.x;
		this.m_HUDTextScore = this.CreateHUDText(this.m_ScorePos);
		this.m_HUDTextScore.fontSize = this.m_ScoreFontSize;
		this.m_HUDTextAddScore = this.CreateHUDText(this.m_AddScorePos);
		this.m_HUDTextAddScore.fontSize = this.m_AddScoreFontSize;
		// The fever start effect begins hidden.
		this.SetFeverStartEffectActive(false);
	}
	
	private void Update()
	{
	}
	
	/// <summary>
	/// Returns false while the Death_Splat clip is playing on the splat's child Animation, and true
	/// otherwise, including when no Animation is found.
	/// </summary>
	public bool IsSplatPlaying()
	{
		bool result = true;
		Animation splatAni = this.m_Effect_Splat.GetComponentInChildren<Animation>();
		if (splatAni != null && splatAni.IsPlaying("Death_Splat"))
		{
			result = false;
		}
		return result;
	}
	
	public void EndSplat()
	{
		this.m_Effect_Splat.SetActive(false);
	}
	
	/// <summary>
	/// iSign is used directly as the splat's local x position. Only sprites whose sprite asset is
	/// named splat2 take the tint.
	/// </summary>
	public void Effect_Splat(int iSign, Color _color)
	{
		if (!this.m_Effect_Splat.activeInHierarchy)
		{
			this.m_Effect_Splat.SetActive(true);
		}
		SpriteRenderer[] sprites = this.m_Effect_Splat.GetComponentsInChildren<SpriteRenderer>();
		for (int i = 0; i < sprites.Length; i++)
		{
			if (sprites[i].sprite.name == "splat2")
			{
				sprites[i].color = _color;
			}
		}
		this.m_Effect_Splat.transform.localPosition = new Vector2(iSign, this.m_Effect_Splat.transform.localPosition.y);
		Animation splatAni = this.m_Effect_Splat.GetComponentInChildren<Animation>();
		splatAni.Play("Death_Splat");
	}
	
	/// <summary>
	/// true restores the cached start position and uses the sprite at the current game mode's
	/// index, or index 0 in survival, so m_UIThrillSprite needs an entry for each mode value used.
	/// false raises the banner 300 units and shows the last-hit sprite.
	/// </summary>
	public void PlayThrillAni(bool bSet)
	{
		SpriteRenderer spriteRenderer = this.m_UIThrillSpriteRenderer.GetComponent<SpriteRenderer>();
		if (bSet)
		{
			this.m_UIThrill.transform.localPosition = new Vector2(this.fUIThrill_PositionX, this.fUIThrill_PositionY);
			spriteRenderer.sprite = this.m_UIThrillSprite[(int)GameMode.m_Mode];
			if (GameMode.IsSuvival)
			{
				spriteRenderer.sprite = this.m_UIThrillSprite[0];
			}
		}
		else
		{
			this.m_UIThrill.transform.localPosition = new Vector2(this.fUIThrill_PositionX, this.fUIThrill_PositionY + 300f);
			spriteRenderer.sprite = this.m_UIThrillSprite_LastHit;
		}
		Animation thrillAni = this.m_UIThrill.GetComponent<Animation>();
		thrillAni.Play("Effect_Thrill");
	}
	
	public void PlayStartRoundSound()
	{
		// Uses the same mode-to-index rule as PlayThrillAni: survival always plays variant 0.
		int soundID = (int)GameMode.m_Mode;
		if (GameMode.IsSuvival)
		{
			soundID = 0;
		}
		SoundManager.Instance.SoundPlay("StartRound", soundID);
	}
	
	public void SetComboEffect(string _Word)
	{
		if (!this.m_ComboEffect.activeInHierarchy)
		{
			this.m_ComboEffect.SetActive(true);
		}
		this.SetEffect(_Word);
		this.m_ComboCount.text = _Word;
		this.PlayComboAni("combo");
		this.bComBom = true;
		// _Word must parse as a number both here and in SetEffect, which uses int.Parse.
		UIUnitController.Instance.SetTheOneGage(float.Parse(_Word));
	}
	
	/// <summary>
	/// Scale grows by 0.02 per combo: 25 gives 1.5 and 49 gives 1.98. From 50 the scale is held at
	/// 2 and the last-hit effect turns on. Counts from 30 up turn the top gradient magenta; lower
	/// counts stay yellow.
	/// </summary>
	public void SetEffect(string _Word)
	{
		int combo = int.Parse(_Word);
		float scale = 1f;
		bool active = false;
		Color color = Color.yellow;
		if (combo != 0)
		{
			scale += 0.02f * combo;
		}
		if (combo >= 30 && combo < 50)
		{
			color = Color.magenta;
		}
		else if (combo >= 50)
		{
			scale = 2f;
			color = Color.magenta;
			active = true;
		}
		this.m_ComboCount.gradientTop = color;
		this.m_ComboCount.gradientBottom = Color.red;
		this.m_Combo_Scale_Obj.transform.localScale = new Vector3(scale, scale, scale);
		this.m_ComboLastEffect.SetActive(active);
	}
	
	public void SetEndComboEffect()
	{
		// Resets the counter to the same look that SetEffect gives a zero combo.
		if (this.bComBom)
		{
			this.bComBom = false;
			this.PlayComboAni("combo_end");
			this.m_ComboCount.gradientTop = Color.yellow;
			this.m_ComboCount.gradientBottom = Color.red;
			this.m_Combo_Scale_Obj.transform.localScale = new Vector3(1f, 1f, 1f);
			this.m_ComboLastEffect.SetActive(false);
		}
	}
	
	public void SetScoreText(int iScore)
	{
		// A score of zero is skipped. A negative score shows in red and a positive one in
		// m_ScoreColor.
		if (this.m_HUDTextScore != null && iScore != 0)
		{
			Color col;
			if (iScore > 0)
			{
				col = this.m_ScoreColor;
			}
			else
			{
				col = Color.red;
			}
			this.m_HUDTextScore.Add(iScore.ToString(), col, 0.1f);
		}
	}
	
	public void SetAddScoreText(int iScore)
	{
		if (this.m_HUDTextAddScore != null && iScore != 0)
		{
			this.m_HUDTextAddScore.Add("+" + iScore.ToString(), this.m_AddScoreColor, 0.1f);
		}
	}
	
	public void PlayComboAni(string _Word)
	{
		// Every call first stops the current clip and restores the back label's scale. Words other
		// than combo and combo_end only do that reset.
		this.SetCombomScale();
		if (_Word != null)
		{
			if (_Word == "combo")
			{
				this.ComboAni.Play("combo");
				return;
			}
			if (_Word == "combo_end")
			{
				this.ComboAni.Play("combo_end");
				return;
			}
		}
	}
	
	public void SetCombomScale()
	{
		this.ComboAni.Stop();
		float backScale = this.m_fComboBackScale;
		this.m_ComboBackLableObj.transform.localScale = new Vector3(backScale, backScale, backScale);
	}
	
	public void Clear()
	{
		this.SetCombomScale();
		this.m_ComboEffect.SetActive(false);
		this.EndSplat();
		this.ShowVictory(false, string.Empty);
	}
	
	/// <summary>
	/// Places the new HUDText at the target's local position, floored to whole units, at z of -1
	/// and at a tenth of its prefab scale.
	/// </summary>
	private HUDText CreateHUDText(Transform taget)
	{
		GameObject hudObj = NGUITools.AddChild(HUDRoot.go, this.m_HUDTextPrefab);
		HUDText hudText = hudObj.GetComponentInChildren<HUDText>();
		Vector3 pos = Vector3.zero;
		pos.x = Mathf.FloorToInt(taget.localPosition.x);
		pos.y = Mathf.FloorToInt(taget.localPosition.y);
		pos.z = -1f;
		hudText.transform.localPosition = pos;
		Vector3 localScale = hudText.transform.localScale;
		localScale *= 0.1f;
		hudText.transform.localScale = localScale;
		return hudText;
	}
	
	public void SetFeverStartEffectActive(bool bSet)
	{
		this.m_FeverStartEffect.SetActive(bSet);
	}
	
	public void ShowFriendEffect()
	{
		this.m_FriendContinue.SetActive(true);
	}
	
	public void SuperSkill_TouchButton(bool bSet)
	{
		this.m_SuperSkill_TouchButton.SetActive(bSet);
	}
	
	/// <summary>
	/// Text is written only when showing; hiding keeps the last text.
	/// </summary>
	public void ShowVictory(bool show, string Text = "")
	{
		if (show)
		{
			this.m_Victory_F.text = Text;
			this.m_Victory_B.text = Text;
		}
		this.m_Victory.SetActive(show);
	}
}
