/*
 * Runs the game's scripted tutorial lessons by showing a guide character, a dimming background,
 * cover and highlight effects and a pointer in a fixed order. Each lesson keeps its own step enum,
 * and its advance method runs the case for the current step and then increments it, so each call
 * moves exactly one step forward. ClickText is the shared entry point: it first finishes any
 * running text animation, then routes on m_TutorialStep to the current lesson's advance method. At
 * login the server-held PlayerInfo.m_TutorialState decides which lesson starts, and InGameReward
 * sends higher states back to the server. The m_b* flags mark a lesson in progress, and IsDone is
 * true only while none of them is set.
 */
using System;
using UnityEngine;

public class TutorialUICustom : TutorialUISet
{
	/// <summary>
	/// Steps of the first in-game lesson, run by NextStep. Only the member order matters, because
	/// NextStep increments the value after each call, so inserting or reordering members changes
	/// which case runs on each click.
	/// </summary>
	private enum eStep
	{
		Intro1,
		InGame_Intro1,
		InGame_Intro2,
		InGame_Intro3,
		InGame_Intro4,
		InGame_Intro5,
		EnemyNomal1,
		EnemyNomal2,
		EnemyNomal3,
		EnemyNomal4,
		EnemyNomal5,
		EnemyNomal6,
		EnemyColour1,
		EnemyColour2,
		EnemyColour3,
		EnemyColour4,
		EnemyColour5,
		EnemyColour6,
		EnemyColour7,
		EnemyColour8,
		EnemyColour9,
		InGameEnd,
		InGameReward1,
		InGameReward2
	}

	/// <summary>
	/// Steps of the stance, stage-map and shop lesson, run by StanceNextStep. Stance_Reward1 is
	/// also the target of the jump taken when the first stance is already at level 2.
	/// </summary>
	private enum eStanceStep
	{
		Intro1,
		Intro2,
		StanceBtn_Click,
		Intro3,
		StanceInfoBtn_Set1,
		StanceInfoBtn_Set2,
		StanceInfoBtn_Set3,
		StanceInfoBtn_Set4,
		Stance_CloseUI,
		Stance_Reward1,
		Stance_Reward2,
		ClickStage,
		ClickMap,
		Shop_Intro,
		Shop_ShowItem,
		Shop_ShowItem_Intro,
		Shop_ItemBuy,
		Shop_ItemBuy_Message,
		AttendCheck
	}

	/// <summary>
	/// Steps of the mystique lesson, run in order by MystiqueNextStep.
	/// </summary>
	private enum eMystiqueStep
	{
		Intro1,
		Intro2,
		Intro3,
		Intro4,
		Intro5,
		Intro6,
		Intro7,
		Intro8,
		Intro9
	}

	/// <summary>
	/// Steps of the artifact lesson. Only the order counts, because ArtifactNextStep increments the
	/// value, so the call after Intro2 runs the Intro7 case.
	/// </summary>
	private enum eArtifactStep
	{
		Intro1,
		Intro2,
		Intro7,
		Intro8,
		Intro9,
		Intro10,
		Intro11,
		Intro12,
		Intro13
	}

	/// <summary>
	/// Selects an overlay in SetEffect. Most members map to a fixed slot in m_Tutorial_Effect, and
	/// TheOne uses m_Effect_ClickHere. Smash has no case there, so passing it changes nothing.
	/// </summary>
	public enum eStepEffect
	{
		Shop_ShowItem,
		InGame_Hide_Btn,
		InGame_LeftClick,
		InGame_RightClick,
		Stance_Hide_Btn,
		Fist_ShowItem,
		Rank_ShowItem,
		Mystique_Hide_Btn,
		Artifact_Hide_Btn1,
		Artifact_Hide_Btn2,
		TheOne,
		Rank_Hide_Btn,
		Artifact_Hide_Btn0,
		Fist_Hide_Btn,
		Fist_Hide_Btn2,
		Smash
	}

	private enum eBrawlerStep
	{
		Intro1,
		Intro2,
		Intro3,
		Intro4,
		Intro5,
		Intro6,
		Intro7,
		Intro8
	}

	/// <summary>
	/// Lesson that ClickText routes clicks to. CheckTut casts PlayerInfo.m_TutorialState straight
	/// to this enum, so the first values follow the stored state: 0 TutorialStart, 1 InGameEnd, 2
	/// StanceEnd, 3 ArtifactEnd, 4 BrawlerEnd.
	/// </summary>
	public enum eTutorialStep
	{
		TutorialStart,
		InGameEnd,
		StanceEnd,
		ArtifactEnd,
		BrawlerEnd,
		MystiqueEnd,
		SuvivalEnd,
		SmashEnd,
		TutorialEnd
	}

	/// <summary>
	/// Intro steps run in the lobby before a survival run, and InGame steps run during it. All are
	/// advanced in order by SuvivalNextStep.
	/// </summary>
	public enum eSuvivalStep
	{
		Intro1,
		Intro2,
		Intro3,
		Intro4,
		Intro5,
		Intro6,
		InGame1,
		InGame2,
		InGame3,
		InGame4,
		InGame5
	}

	/// <summary>
	/// Two-call lesson: the first SmashRoundStep call runs Start and the second runs End.
	/// </summary>
	public enum eTutorialSmashRoundStep
	{
		Start,
		End
	}

	/// <summary>
	/// Passed explicitly to TheOneStep. Update issues End itself once the three-second effect timer
	/// runs out.
	/// </summary>
	public enum eTutorialTheOneStep
	{
		Start,
		End
	}

	/// <summary>
	/// Kind of in-play hint raised by Check_TutorialEtcStep, with one message for each kind.
	/// </summary>
	public enum eTutorialEtcStep
	{
		Miss,
		Hit
	}

	/// <summary>
	/// Assigned in Start; if several instances start, the one that started last is kept.
	/// </summary>
	public static TutorialUICustom Instance;

	/// <summary>
	/// Current position in the first lesson. NextStep reads it and then increments it.
	/// </summary>
	private TutorialUICustom.eStep m_StepType;

	private TutorialUICustom.eStepEffect m_StepEffectType;

	/// <summary>
	/// Lesson that ClickText dispatches to. The first step of each lesson sets it, and InGameReward
	/// may set it again after a successful server reply.
	/// </summary>
	public TutorialUICustom.eTutorialStep m_TutorialStep;

	private TutorialUICustom.eStanceStep m_StanceStepType;

	private TutorialUICustom.eMystiqueStep m_MystiqueStepType;

	private TutorialUICustom.eArtifactStep m_ArtifactStepType;

	private TutorialUICustom.eBrawlerStep m_BrawlerStepType;

	public TutorialUICustom.eSuvivalStep m_SuvivalStepType;

	public TutorialUICustom.eTutorialSmashRoundStep m_SmashStepType;

	/// <summary>
	/// While IsLabelAni is true the text is still typing out, so ClickText skips the animation
	/// instead of advancing.
	/// </summary>
	public TutorialTextAnimation m_TextAniScript;

	public UIInventoryArtifact m_InventoryArtifact;

	public GameObject m_Tutorial_TempBtn;

	public GameObject m_Tutorial_EscBtn_Obj;

	public GameObject m_Tutorial;

	public GameObject m_Tutorial_Char;

	public GameObject m_Tutorial_OKBtn;

	public GameObject m_Tutorial_EtcOKBtn;

	public GameObject m_Tutorial_BG;

	public GameObject m_Tutorial_Reward;

	public GameObject m_Tutorial_Reward_OkBtn;

	public GameObject m_Tutorial_SuvivalBackUI;

	public GameObject m_Tutorial_UIItemInfo_Btn;

	public GameObject m_Tutorial_EntOK_Btn;

	public GameObject m_Tutorial_Confirm_Btn;

	public GameObject m_Tutorial_OPPopUpBtn;

	public GameObject m_Tutorial_BtnEquip;

	public GameObject m_Tutorial_SuvivalFriendStart_Btn;

	public UILabel m_Tutorial_Label;

	/// <summary>
	/// Indices 1 to 4 are handed to SetButton by the stance/shop lesson. Index 4 is also used by
	/// the survival lesson's Intro4.
	/// </summary>
	public GameObject[] m_Tutorial_InGame_Obj;

	public GameObject[] m_Tutorial_Stance_Obj;

	/// <summary>
	/// SetEffect indexes slots 0 to 13 directly, so the array must hold at least 14 objects.
	/// </summary>
	public GameObject[] m_Tutorial_Effect;

	/// <summary>
	/// Pointer that SetEffectClickHere places. The TheOne effect also reuses it, at its own
	/// position.
	/// </summary>
	public GameObject m_Effect_ClickHere;

	/// <summary>
	/// Set while the first two lessons (stored states 0 and 1) run. StepCheck reads it, and a
	/// successful state-2 reply clears it.
	/// </summary>
	public bool m_Active;

	/// <summary>
	/// Set while a lesson runs during gameplay: the first in-game lesson, the brawler fight, the
	/// survival run and the smash round.
	/// </summary>
	public bool m_InGameActive;

	public bool m_Tutorial_Brawler;

	/// <summary>
	/// Counters for Check_TutorialEtcStep. Reaching 3 misses or 1 hit shows a hint and resets the
	/// matching counter to 0.
	/// </summary>
	public int m_Tutorial_Miss;

	public int m_Tutorial_Hit;

	/// <summary>
	/// Last effect object chosen by SetEffect. Update hides whatever this refers to when a timer
	/// ends, so calling SetEffect with another type before the timer expires changes which object
	/// gets hidden.
	/// </summary>
	private GameObject m_Tutorial_EffectBtn;

	private UILabel m_TutorialLabel;

	private int m_iDescIndex;

	/// <summary>
	/// Seconds left on a timed show-item effect. Update counts it down with unscaled time, so it
	/// still runs when timeScale is 0. On expiry Update hides the effect and calls ClickText, which
	/// advances the lesson without a click.
	/// </summary>
	private float fEffectTime;

	/// <summary>
	/// Seconds left on the TheOne pointer. When it reaches zero, Update calls TheOneStep(End).
	/// </summary>
	private float fTheOneEffectTime;

	/// <summary>
	/// In-progress flags, one per lesson. Each lesson sets its flag in its first step and clears it
	/// in its last step, and IsDone is false while any of them is set.
	/// </summary>
	public bool m_bInGameStage;

	private bool m_bStance;

	public bool m_bBrawler;

	private bool m_bMystique;

	private bool m_bArtifact;

	public bool m_bSuvival;

	private bool m_bTheOne;

	private bool m_bSmashRound;

	private bool m_bEtc;

	/// <summary>
	/// Set by the Hit hint so that EtcStepClear restores the hero's full life and runs the brawl
	/// handling.
	/// </summary>
	private bool m_bMaxHP;

	/// <summary>
	/// Prefix for localisation keys. Each step appends a number, for example "1" gives
	/// "~Tutorial_desc_1".
	/// </summary>
	private string m_Desc = "~Tutorial_desc_";

	/// <summary>
	/// One-shot trigger that makes Update call CheckTut once after login. ReSetStart sets it again.
	/// </summary>
	private bool bStart = true;

	private Enemy enemy;

	/// <summary>
	/// Registers the singleton before any Update runs. Clearing the flags here makes IsDone true
	/// until a lesson begins.
	/// </summary>
	private void Start()
	{
		TutorialUICustom.Instance = this;
		this.SetStartTutorial();
	}

	/// <summary>
	/// Clears the per-player optional-lesson flags and re-arms bStart, so the next Update that
	/// finds the game loaded and logged in runs CheckTut again. CheckTut's StartTutCheck then
	/// recomputes every flag except m_Tutorial_Suvival from the player's progress.
	/// </summary>
	public void ReSetStart()
	{
		this.bStart = true;
		PlayerInfo.Instance.m_Tutorial_Brawler = false;
		PlayerInfo.Instance.m_Tutorial_Mystique = false;
		PlayerInfo.Instance.m_Tutorial_Artifact = false;
		PlayerInfo.Instance.m_Tutorial_Suvival = false;
		PlayerInfo.Instance.m_Tutorial_TheOne = false;
		PlayerInfo.Instance.m_Tutorial_SmashRound = false;
		this.SetStartTutorial();
	}

	/// <summary>
	/// Clears every in-progress flag so IsDone returns true. The step enums are not reset here.
	/// </summary>
	public void SetStartTutorial()
	{
		this.m_bInGameStage = false;
		this.m_bStance = false;
		this.m_bBrawler = false;
		this.m_bMystique = false;
		this.m_bArtifact = false;
		this.m_bSuvival = false;
		this.m_bTheOne = false;
		this.m_bSmashRound = false;
		this.m_bEtc = false;
	}

	/// <summary>
	/// True only when no lesson flag is set, that is, no lesson is running.
	/// </summary>
	public bool IsDone()
	{
		bool result = true;
		if (this.m_bInGameStage || this.m_bStance || this.m_bBrawler || this.m_bMystique || this.m_bArtifact || this.m_bSuvival || this.m_bTheOne || this.m_bSmashRound || this.m_bEtc)
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Does three things each frame: starts the login tutorial check once, and counts down the two
	/// effect timers.
	/// </summary>
	private void Update()
	{
		// Waits until data is loaded, the player is logged in and the lobby character UI exists.
		// bStart is cleared first so CheckTut runs only once.
		if (GameInfo.IsLoaded && PlayerInfo.Instance.m_bIsLogined && this.bStart && UI_OPMainLobby_Character.Instance != null)
		{
			this.bStart = false;
			this.CheckTut();
		}
		if (this.fEffectTime > 0f)
		{
			// Unscaled time keeps the countdown running while gameplay is paused.
			this.fEffectTime -= Time.unscaledDeltaTime;
			if (this.fEffectTime <= 0f)
			{
				this.fEffectTime = 0f;
				this.m_Tutorial_EffectBtn.SetActive(false);
				this.ClickText();
			}
		}
		if (this.fTheOneEffectTime > 0f)
		{
			this.fTheOneEffectTime -= Time.unscaledDeltaTime;
			if (this.fTheOneEffectTime <= 0f)
			{
				this.fTheOneEffectTime = 0f;
				this.m_Tutorial_EffectBtn.SetActive(false);
				// The End step shows the guide again with its Etc OK button.
				this.TheOneStep(TutorialUICustom.eTutorialTheOneStep.End);
			}
		}
	}

	/// <summary>
	/// Reads the stored tutorial state and starts the lesson it calls for. For example, state 0
	/// starts the in-game lesson through StartTut, and state 1 starts the stance lesson from
	/// Intro1. States 2 and up start nothing here and only refresh the optional-lesson flags.
	/// </summary>
	public void CheckTut()
	{
		// Every later ShowText call writes into this private copy of the label.
		this.m_TutorialLabel = this.m_Tutorial_Label;
		// Routing is set from the stored state before anything is shown, so the first click
		// reaches the right lesson.
		this.m_TutorialStep = (TutorialUICustom.eTutorialStep)PlayerInfo.Instance.m_TutorialState;
		this.StartTutCheck();
		if (PlayerInfo.Instance.m_TutorialState < 2)
		{
			this.m_Active = true;
			this.m_Tutorial.SetActive(true);
			int tutorialState = PlayerInfo.Instance.m_TutorialState;
			if (tutorialState != 0)
			{
				if (tutorialState == 1)
				{
					this.m_StanceStepType = TutorialUICustom.eStanceStep.Intro1;
					this.m_TutorialStep = (TutorialUICustom.eTutorialStep)PlayerInfo.Instance.m_TutorialState;
					// The stance lesson shows its first step right away, while state 0 waits for
					// the game start and the first click.
					this.StanceNextStep();
				}
			}
			else
			{
				this.m_InGameActive = true;
				this.StartTut();
			}
		}
		// The tutorial check is sent to the server for every state except 4.
		if (PlayerInfo.Instance.m_TutorialState != 4)
		{
			PlayerInfo.Instance.SendCheck_Tutorial();
		}
	}

	/// <summary>
	/// Marks which optional lessons the player already counts as past, based on progress. Artifact
	/// needs state 3 or more, or any equipped artifact. Mystique needs any equipped mystique.
	/// Brawler needs 3 cleared stages and TheOne needs 7. For example, 7 cleared stages sets both
	/// brawler and TheOne.
	/// </summary>
	public void StartTutCheck()
	{
		PlayerInfo.Instance.m_Tutorial_Artifact = false;
		PlayerInfo.Instance.m_Tutorial_Mystique = false;
		PlayerInfo.Instance.m_Tutorial_Brawler = false;
		PlayerInfo.Instance.m_Tutorial_TheOne = false;
		PlayerInfo.Instance.m_Tutorial_SmashRound = false;
		if (PlayerInfo.Instance.m_TutorialState >= 3 || PlayerInfo.Instance.m_EquipedArtifacts.Count > 0)
		{
			PlayerInfo.Instance.m_Tutorial_Artifact = true;
		}
		if (PlayerInfo.Instance.m_EquipedMystiques.Count != 0)
		{
			PlayerInfo.Instance.m_Tutorial_Mystique = true;
		}
		if (PlayerInfo.Instance.m_ClearedStages.Count >= 3)
		{
			PlayerInfo.Instance.m_Tutorial_Brawler = true;
		}
		if (PlayerInfo.Instance.m_ClearedStages.Count >= 7)
		{
			PlayerInfo.Instance.m_Tutorial_TheOne = true;
		}
		// Array.Find returns the first stage whose gameMode string equals the SmashRound mode
		// name. That stage's index is the cleared-stage count needed to mark the smash round as
		// done.
		StageInfo stageInfo = Array.Find<StageInfo>(Config.m_Stages, (StageInfo s) => s.gameMode == GameMode.eMode.SmashRound.ToString());
		if (PlayerInfo.Instance.m_ClearedStages.Count >= stageInfo.index)
		{
			PlayerInfo.Instance.m_Tutorial_SmashRound = true;
		}
	}

	/// <summary>
	/// Resets the first lesson to Intro1 and starts the game. The first ClickText then runs the
	/// Intro1 case through NextStep.
	/// </summary>
	public void StartTut()
	{
		this.m_StepType = TutorialUICustom.eStep.Intro1;
		UIManager.Instance.UI_GameStart3();
	}

	/// <summary>
	/// Exactly one OK button is visible: the normal one when bEtcActive is false, the Etc one
	/// otherwise. A call with no arguments hides the character and shows the normal button.
	/// </summary>
	public void SetActiveTutorial_Char(bool bSet = false, bool bEtcActive = false)
	{
		this.m_Tutorial_Char.SetActive(bSet);
		this.m_Tutorial_OKBtn.SetActive(!bEtcActive);
		this.m_Tutorial_EtcOKBtn.SetActive(bEtcActive);
	}

	public void SetActiveTutorial_BG(bool bSet = false)
	{
		this.m_Tutorial_BG.SetActive(bSet);
	}

	/// <summary>
	/// Routes a click to the current lesson. InGameEnd and StanceEnd both continue the stance
	/// lesson, and TutorialEnd has no branch, so once the tutorial ends a click can only skip text.
	/// </summary>
	public void ClickText()
	{
		if (this.m_TextAniScript.IsLabelAni)
		{
			this.m_TextAniScript.SkipText();
		}
		else if (this.m_TutorialStep == TutorialUICustom.eTutorialStep.TutorialStart)
		{
			this.NextStep();
		}
		else if (this.m_TutorialStep == TutorialUICustom.eTutorialStep.InGameEnd)
		{
			this.StanceNextStep();
		}
		else if (this.m_TutorialStep == TutorialUICustom.eTutorialStep.StanceEnd)
		{
			this.StanceNextStep();
		}
		else if (this.m_TutorialStep == TutorialUICustom.eTutorialStep.MystiqueEnd)
		{
			this.MystiqueNextStep();
		}
		else if (this.m_TutorialStep == TutorialUICustom.eTutorialStep.ArtifactEnd)
		{
			this.ArtifactNextStep();
		}
		else if (this.m_TutorialStep == TutorialUICustom.eTutorialStep.SuvivalEnd)
		{
			this.SuvivalNextStep();
		}
		else if (this.m_TutorialStep == TutorialUICustom.eTutorialStep.BrawlerEnd)
		{
			this.BrawlerNextStep(true);
		}
		else if (this.m_TutorialStep == TutorialUICustom.eTutorialStep.SmashEnd)
		{
			this.SmashRoundStep();
		}
	}

	/// <summary>
	/// Shows or hides one overlay. The three ShowItem types ignore bActive, always show and start a
	/// 2-second timer. TheOne starts a 3-second timer at the given position. The other types follow
	/// bActive.
	/// </summary>
	public void SetEffect(TutorialUICustom.eStepEffect _Type, bool bActive, float xPosition = 0f, float yPosition = 0f)
	{
		switch (_Type)
		{
		case TutorialUICustom.eStepEffect.Shop_ShowItem:
			this.fEffectTime = 2f;
			this.m_Tutorial_EffectBtn = this.m_Tutorial_Effect[0];
			this.m_Tutorial_EffectBtn.SetActive(true);
			break;
		case TutorialUICustom.eStepEffect.InGame_Hide_Btn:
			this.m_Tutorial_Effect[1].SetActive(bActive);
			if (bActive)
			{
				// InGame_Hide_Btn is moved only when shown. Lessons pass an x of -720 or 720 to
				// shift the cover sideways and 0 to centre it, and z becomes 0.
				this.m_Tutorial_Effect[1].transform.localPosition = new Vector3(xPosition, yPosition);
			}
			break;
		case TutorialUICustom.eStepEffect.InGame_LeftClick:
			this.m_Tutorial_Effect[2].SetActive(bActive);
			break;
		case TutorialUICustom.eStepEffect.InGame_RightClick:
			this.m_Tutorial_Effect[3].SetActive(bActive);
			break;
		case TutorialUICustom.eStepEffect.Stance_Hide_Btn:
			this.m_Tutorial_Effect[4].SetActive(bActive);
			break;
		case TutorialUICustom.eStepEffect.Fist_ShowItem:
			this.fEffectTime = 2f;
			this.m_Tutorial_EffectBtn = this.m_Tutorial_Effect[5];
			this.m_Tutorial_EffectBtn.SetActive(true);
			break;
		case TutorialUICustom.eStepEffect.Rank_ShowItem:
			this.fEffectTime = 2f;
			this.m_Tutorial_EffectBtn = this.m_Tutorial_Effect[6];
			this.m_Tutorial_EffectBtn.SetActive(true);
			break;
		case TutorialUICustom.eStepEffect.Mystique_Hide_Btn:
			this.m_Tutorial_EffectBtn = this.m_Tutorial_Effect[7];
			this.m_Tutorial_EffectBtn.SetActive(bActive);
			break;
		case TutorialUICustom.eStepEffect.Artifact_Hide_Btn1:
			this.m_Tutorial_EffectBtn = this.m_Tutorial_Effect[8];
			this.m_Tutorial_EffectBtn.SetActive(bActive);
			break;
		case TutorialUICustom.eStepEffect.Artifact_Hide_Btn2:
			this.m_Tutorial_EffectBtn = this.m_Tutorial_Effect[9];
			this.m_Tutorial_EffectBtn.SetActive(bActive);
			break;
		case TutorialUICustom.eStepEffect.TheOne:
			this.fTheOneEffectTime = 3f;
			this.m_Tutorial_EffectBtn = this.m_Effect_ClickHere;
			this.m_Tutorial_EffectBtn.transform.localPosition = new Vector3(xPosition, yPosition);
			this.m_Tutorial_EffectBtn.SetActive(true);
			break;
		case TutorialUICustom.eStepEffect.Rank_Hide_Btn:
			this.m_Tutorial_EffectBtn = this.m_Tutorial_Effect[10];
			this.m_Tutorial_EffectBtn.SetActive(bActive);
			break;
		case TutorialUICustom.eStepEffect.Artifact_Hide_Btn0:
			this.m_Tutorial_EffectBtn = this.m_Tutorial_Effect[11];
			this.m_Tutorial_EffectBtn.SetActive(bActive);
			break;
		case TutorialUICustom.eStepEffect.Fist_Hide_Btn:
			this.m_Tutorial_EffectBtn = this.m_Tutorial_Effect[12];
			this.m_Tutorial_EffectBtn.SetActive(bActive);
			break;
		case TutorialUICustom.eStepEffect.Fist_Hide_Btn2:
			this.m_Tutorial_EffectBtn = this.m_Tutorial_Effect[13];
			this.m_Tutorial_EffectBtn.SetActive(bActive);
			break;
		}
	}

	/// <summary>
	/// True only while the first lessons are on and clicks still route to the in-game lesson.
	/// </summary>
	public bool StepCheck()
	{
		bool result = false;
		if (this.m_Active && this.m_TutorialStep == TutorialUICustom.eTutorialStep.TutorialStart)
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Asks the server to raise the tutorial state to iNum. Nothing is sent unless iNum is above
	/// the stored state, so asking twice for 2 makes one request. A wait message stays up until the
	/// reply arrives.
	/// </summary>
	public void InGameReward(int iNum)
	{
		if (iNum > PlayerInfo.Instance.m_TutorialState)
		{
			UIManager.ShowWaitMessage(true, false);
			PlayerInfo.Instance.Tutorial(iNum, delegate(HttpNetwork.Packet p, bool success)
			{
				UIManager.ShowWaitMessage(false, false);
				if (success)
				{
					CustomNetwork.TUTORIAL reply = (CustomNetwork.TUTORIAL)p;
					// The state stored is the value the server replied with, not iNum. On a failed
					// reply only the wait message is hidden, and the state and routing stay
					// unchanged.
					PlayerInfo.Instance.m_TutorialState = reply.tutorial;
					if (iNum == 1)
					{
						this.m_Tutorial_Reward.SetActive(true);
						// Clicks now route to StanceNextStep, which continues into the stance
						// lesson after the reward.
						this.m_TutorialStep = TutorialUICustom.eTutorialStep.InGameEnd;
					}
					else if (iNum == 2)
					{
						this.m_Tutorial_Reward.SetActive(true);
						this.m_Active = false;
						this.m_TutorialStep = TutorialUICustom.eTutorialStep.StanceEnd;
					}
					else if (iNum == 3)
					{
						this.m_Tutorial_Reward.SetActive(true);
						this.m_TutorialStep = TutorialUICustom.eTutorialStep.ArtifactEnd;
					}
					else if (iNum == 4)
					{
						// State 4 marks the five listed optional lessons as checked in one go.
						PlayerInfo.Instance.Check_Tutorial(PlayerInfo.eTutorialStep.Artifact);
						PlayerInfo.Instance.Check_Tutorial(PlayerInfo.eTutorialStep.Brawler);
						PlayerInfo.Instance.Check_Tutorial(PlayerInfo.eTutorialStep.Mystique);
						PlayerInfo.Instance.Check_Tutorial(PlayerInfo.eTutorialStep.Suvival);
						PlayerInfo.Instance.Check_Tutorial(PlayerInfo.eTutorialStep.TheOne);
					}
					PlayerInfo.SyncPlayerInfo(false);
				}
			});
		}
	}

	/// <summary>
	/// Moves the pointer to one of 20 fixed local positions, indices 0 to 19. Any other index
	/// leaves x and y at 0, which places it at the parent's origin. Hiding does not move it, so
	/// callers hide it with index 0 and then show it at the new index.
	/// </summary>
	public void SetEffectClickHere(bool bActive, int iNum = 0)
	{
		this.m_Effect_ClickHere.SetActive(bActive);
		if (bActive)
		{
			float x = 0f;
			float y = 0f;
			switch (iNum)
			{
			case 0:
				x = 360f;
				y = -275f;
				break;
			case 1:
				x = 490f;
				y = -270f;
				break;
			case 2:
				x = -415f;
				y = -115f;
				break;
			case 3:
				x = 250f;
				y = -273f;
				break;
			case 4:
				x = -500f;
				y = 315f;
				break;
			case 5:
				x = -460f;
				y = 240f;
				break;
			case 6:
				x = 440f;
				y = 320f;
				break;
			case 7:
				x = -580f;
				y = -250f;
				break;
			case 8:
				x = -345f;
				y = -61f;
				break;
			case 9:
				x = 185f;
				y = -165f;
				break;
			case 10:
				x = 120f;
				y = -100f;
				break;
			case 11:
				x = 567f;
				y = 220f;
				break;
			case 12:
				x = -386f;
				y = -220f;
				break;
			case 13:
				x = 250f;
				y = 200f;
				break;
			case 14:
				x = -150f;
				y = -230f;
				break;
			case 15:
				x = 250f;
				y = -270f;
				break;
			case 16:
				x = -430f;
				y = -220f;
				break;
			case 17:
				x = -495f;
				y = 55f;
				break;
			case 18:
				x = 44f;
				y = -160f;
				break;
			case 19:
				x = 195f;
				y = -248f;
				break;
			}
			this.m_Effect_ClickHere.transform.localPosition = new Vector2(x, y);
		}
	}

	/// <summary>
	/// Runs the case for m_StepType and then increments it, so each ClickText advances exactly one
	/// step. Calls after InGameReward2 match no case.
	/// </summary>
	public void NextStep()
	{
		switch (this.m_StepType)
		{
		case TutorialUICustom.eStep.Intro1:
			this.SetActive_EscBtnObj(true);
			this.m_bInGameStage = true;
			this.SetActiveTutorial_Char(true, false);
			this.SetActiveTutorial_BG(true);
			// Intro1 turns on the Esc object and the lesson flag; InGameReward2 turns both off at
			// the end.
			this.m_TextAniScript.ShowText(this.m_TutorialLabel, Locale.Get(this.m_Desc + "1", new object[0]));
			break;
		case TutorialUICustom.eStep.InGame_Intro1:
			this.SetActiveTutorial_BG(false);
			this.SetEffect(TutorialUICustom.eStepEffect.InGame_Hide_Btn, true, 0f, 0f);
			this.m_TextAniScript.ShowText(this.m_TutorialLabel, Locale.Get(this.m_Desc + "2", new object[0]));
			break;
		case TutorialUICustom.eStep.InGame_Intro2:
			this.SetEffectClickHere(true, 4);
			this.m_TextAniScript.ShowText(this.m_TutorialLabel, Locale.Get(this.m_Desc + "3", new object[0]));
			break;
		case TutorialUICustom.eStep.InGame_Intro3:
			this.SetEffectClickHere(false, 0);
			this.SetEffectClickHere(true, 5);
			this.m_TextAniScript.ShowText(this.m_TutorialLabel, Locale.Get(this.m_Desc + "4", new object[0]));
			break;
		case TutorialUICustom.eStep.InGame_Intro4:
			this.SetEffectClickHere(false, 0);
			this.SetEffectClickHere(true, 6);
			this.m_TextAniScript.ShowText(this.m_TutorialLabel, Locale.Get(this.m_Desc + "5", new object[0]));
			break;
		case TutorialUICustom.eStep.InGame_Intro5:
			this.SetEffectClickHere(false, 0);
			this.m_TextAniScript.ShowText(this.m_TutorialLabel, Locale.Get(this.m_Desc + "6", new object[0]));
			break;
		case TutorialUICustom.eStep.EnemyNomal1:
			this.SetActiveTutorial_Char(false, false);
			this.SetActiveTutorial_BG(false);
			// Spawns tutorial enemy 0 and keeps it so EnemyNomal3 can act on it. While no guide is
			// shown, the lesson waits for gameplay to trigger the next step.
			this.enemy = StreamManager.Instance.SetTutorialEnemy(0);
			break;
		case TutorialUICustom.eStep.EnemyNomal2:
			this.SetActiveTutorial_Char(true, false);
			this.SetEffect(TutorialUICustom.eStepEffect.InGame_Hide_Btn, true, 0f, 0f);
			this.m_TextAniScript.ShowText(this.m_TutorialLabel, Locale.Get(this.m_Desc + "7", new object[0]));
			break;
		case TutorialUICustom.eStep.EnemyNomal3:
			this.SetActiveTutorial_Char(false, false);
			// Needs the enemy stored by EnemyNomal1; EnemyColour3 does the same for the enemy from
			// EnemyColour1.
			this.enemy.m_bRibbonHold = false;
			break;
		case TutorialUICustom.eStep.EnemyNomal4:
			this.SetActiveTutorial_Char(true, false);
			this.m_TextAniScript.ShowText(this.m_TutorialLabel, Locale.Get(this.m_Desc + "8", new object[0]));
			break;
		case TutorialUICustom.eStep.EnemyNomal5:
			this.SetActiveTutorial_Char(false, false);
			// Shifts the cover to x -720 and shows the right-click hint. EnemyNomal6 centres the
			// cover again and hides the hint.
			this.SetEffect(TutorialUICustom.eStepEffect.InGame_Hide_Btn, true, -720f, 0f);
			this.SetEffect(TutorialUICustom.eStepEffect.InGame_RightClick, true, 0f, 0f);
			break;
		case TutorialUICustom.eStep.EnemyNomal6:
			this.SetActiveTutorial_Char(true, false);
			this.SetEffect(TutorialUICustom.eStepEffect.InGame_Hide_Btn, true, 0f, 0f);
			this.SetEffect(TutorialUICustom.eStepEffect.InGame_RightClick, false, 0f, 0f);
			this.m_TextAniScript.ShowText(this.m_TutorialLabel, Locale.Get(this.m_Desc + "9", new object[0]));
			break;
		case TutorialUICustom.eStep.EnemyColour1:
			this.SetActiveTutorial_Char(false, false);
			this.enemy = StreamManager.Instance.SetTutorialEnemy(1);
			break;
		case TutorialUICustom.eStep.EnemyColour2:
			this.SetActiveTutorial_Char(true, false);
			this.m_TextAniScript.ShowText(this.m_TutorialLabel, Locale.Get(this.m_Desc + "10", new object[0]));
			break;
		case TutorialUICustom.eStep.EnemyColour3:
			this.SetActiveTutorial_Char(false, false);
			this.enemy.m_bRibbonHold = false;
			break;
		case TutorialUICustom.eStep.EnemyColour4:
			this.SetActiveTutorial_Char(true, false);
			this.m_TextAniScript.ShowText(this.m_TutorialLabel, Locale.Get(this.m_Desc + "11", new object[0]));
			break;
		case TutorialUICustom.eStep.EnemyColour5:
			this.m_TextAniScript.ShowText(this.m_TutorialLabel, Locale.Get(this.m_Desc + "12", new object[0]));
			break;
		case TutorialUICustom.eStep.EnemyColour6:
			this.SetActiveTutorial_Char(false, false);
			this.SetEffect(TutorialUICustom.eStepEffect.InGame_Hide_Btn, true, -720f, 0f);
			this.SetEffect(TutorialUICustom.eStepEffect.InGame_RightClick, true, 0f, 0f);
			break;
		case TutorialUICustom.eStep.EnemyColour7:
			this.SetActiveTutorial_Char(true, false);
			this.SetEffect(TutorialUICustom.eStepEffect.InGame_Hide_Btn, true, 0f, 0f);
			this.SetEffect(TutorialUICustom.eStepEffect.InGame_RightClick, false, 0f, 0f);
			this.m_TextAniScript.ShowText(this.m_TutorialLabel, Locale.Get(this.m_Desc + "13", new object[0]));
			break;
		case TutorialUICustom.eStep.EnemyColour8:
			this.SetActiveTutorial_Char(false, false);
			// The left-click lesson mirrors the right-click one: the cover moves to x 720.
			this.SetEffect(TutorialUICustom.eStepEffect.InGame_Hide_Btn, true, 720f, 0f);
			this.SetEffect(TutorialUICustom.eStepEffect.InGame_LeftClick, true, 0f, 0f);
			break;
		case TutorialUICustom.eStep.EnemyColour9:
			this.SetActiveTutorial_Char(true, false);
			this.SetActiveTutorial_BG(true);
			this.SetEffect(TutorialUICustom.eStepEffect.InGame_Hide_Btn, false, 0f, 0f);
			this.SetEffect(TutorialUICustom.eStepEffect.InGame_LeftClick, false, 0f, 0f);
			this.m_TextAniScript.ShowText(this.m_TutorialLabel, Locale.Get(this.m_Desc + "14", new object[0]));
			break;
		case TutorialUICustom.eStep.InGameEnd:
			this.SetActiveTutorial_Char(false, false);
			this.SetActiveTutorial_BG(false);
			// Gameplay lesson ends here; the reward text follows on the next click.
			this.m_InGameActive = false;
			break;
		case TutorialUICustom.eStep.InGameReward1:
			this.SetActiveTutorial_Char(true, false);
			this.SetActiveTutorial_BG(true);
			this.m_TextAniScript.ShowText(this.m_TutorialLabel, Locale.Get(this.m_Desc + "15", new object[0]));
			break;
		case TutorialUICustom.eStep.InGameReward2:
			this.SetActive_EscBtnObj(false);
			this.m_bInGameStage = false;
			this.SetActiveTutorial_Char(false, false);
			// Requests state 1. A successful reply shows the reward and switches routing so later
			// clicks go to the stance lesson.
			this.InGameReward(1);
			break;
		}
		this.m_StepType++;
	}

	/// <summary>
	/// Stance lesson: opens the stance screen, walks through the stance info buttons, grants a
	/// reward, then walks through the stage, map and shop purchase. Like NextStep, it increments
	/// its step after each call.
	/// </summary>
	public void StanceNextStep()
	{
		// If the stance with key "1" is already at level 2 when the lesson would start at Intro1,
		// the lesson jumps to Stance_Reward1 and skips the stance screen walk-through. The check
		// is skipped once routing reaches StanceEnd.
		if (this.m_TutorialStep != TutorialUICustom.eTutorialStep.StanceEnd && this.m_StanceStepType == TutorialUICustom.eStanceStep.Intro1)
		{
			Item item = ItemManager.m_Stances["1"];
			if (item.m_UserInfo.level == 2)
			{
				this.m_StanceStepType = TutorialUICustom.eStanceStep.Stance_Reward1;
				this.m_bStance = true;
			}
		}
		switch (this.m_StanceStepType)
		{
		case TutorialUICustom.eStanceStep.Intro1:
			this.SetActive_EscBtnObj(true);
			this.m_bStance = true;
			this.SetActiveTutorial_Char(true, false);
			this.SetActiveTutorial_BG(true);
			this.m_TextAniScript.ShowText(this.m_TutorialLabel, Locale.Get(this.m_Desc + "16", new object[0]));
			break;
		case TutorialUICustom.eStanceStep.Intro2:
			this.m_TextAniScript.ShowText(this.m_TutorialLabel, Locale.Get(this.m_Desc + "17", new object[0]));
			break;
		case TutorialUICustom.eStanceStep.StanceBtn_Click:
			this.SetActiveTutorial_Char(false, false);
			this.SetEffectClickHere(true, 7);
			this.SetButton(this.m_Tutorial_Stance_Obj[0], true);
			break;
		case TutorialUICustom.eStanceStep.Intro3:
			this.SetActiveTutorial_Char(true, false);
			this.ReSetObj();
			this.SetEffectClickHere(false, 0);
			this.m_TextAniScript.ShowText(this.m_TutorialLabel, Locale.Get(this.m_Desc + "18", new object[0]));
			break;
		case TutorialUICustom.eStanceStep.StanceInfoBtn_Set1:
			this.SetActiveTutorial_Char(false, false);
			this.SetActiveTutorial_BG(false);
			this.SetEffectClickHere(true, 8);
			// The raised depth and the added TutorialButtonClick are undone in the next step by
			// ReSetBtnDepth and RemoveAll.
			this.SetBtnDepth(this.m_Tutorial_TempBtn);
			this.m_Tutorial_TempBtn.AddComponent<TutorialButtonClick>();
			this.SetEffect(TutorialUICustom.eStepEffect.Fist_Hide_Btn, true, 0f, 0f);
			break;
		case TutorialUICustom.eStanceStep.StanceInfoBtn_Set2:
			this.SetEffectClickHere(false, 0);
			this.SetEffectClickHere(true, 9);
			this.SetEffect(TutorialUICustom.eStepEffect.Fist_Hide_Btn, false, 0f, 0f);
			// The cover is placed at y 450 for the item info step and hidden again at
			// StanceInfoBtn_Set3.
			this.SetEffect(TutorialUICustom.eStepEffect.InGame_Hide_Btn, true, 0f, 450f);
			this.ReSetBtnDepth(this.m_Tutorial_TempBtn);
			this.RemoveAll(this.m_Tutorial_TempBtn);
			this.SetButton(this.m_Tutorial_UIItemInfo_Btn, true);
			break;
		case TutorialUICustom.eStanceStep.StanceInfoBtn_Set3:
			this.SetEffectClickHere(false, 0);
			this.SetEffectClickHere(true, 10);
			this.SetActiveTutorial_BG(true);
			this.RemoveAll(this.m_Tutorial_UIItemInfo_Btn);
			this.ReSetObj();
			this.SetButton(this.m_Tutorial_EntOK_Btn, true);
			this.SetEffect(TutorialUICustom.eStepEffect.InGame_Hide_Btn, false, 0f, 0f);
			break;
		case TutorialUICustom.eStanceStep.StanceInfoBtn_Set4:
			this.RemoveAll(this.m_Tutorial_EntOK_Btn);
			this.ReSetObj();
			this.SetEffectClickHere(false, 0);
			this.SetActiveTutorial_BG(false);
			this.m_Tutorial_Confirm_Btn.AddComponent<TutorialButtonClick>();
			break;
		case TutorialUICustom.eStanceStep.Stance_CloseUI:
			this.RemoveAll(this.m_Tutorial_Confirm_Btn);
			this.ReSetObj();
			this.SetActiveTutorial_BG(false);
			// Closes the stance UI and attaches the click component to the fist store's exit
			// button. Stance_Reward1 removes it again.
			UIManager.Instance.Tutorial_UIStance_Out();
			UI_FistStore.Instance.ExitBtn.AddComponent<TutorialButtonClick>();
			this.SetEffectClickHere(true, 11);
			this.SetEffect(TutorialUICustom.eStepEffect.Fist_Hide_Btn2, true, 0f, 0f);
			break;
		case TutorialUICustom.eStanceStep.Stance_Reward1:
			this.SetEffectClickHere(false, 0);
			this.SetEffect(TutorialUICustom.eStepEffect.Fist_Hide_Btn2, false, 0f, 0f);
			// Stance_Reward1 is also reached directly by the level-2 jump without Stance_CloseUI
			// having run, so the exit button is cleaned only when the store instance exists.
			if (UI_FistStore.Instance != null)
			{
				this.RemoveAll(UI_FistStore.Instance.ExitBtn);
			}
			this.SetActiveTutorial_Char(true, false);
			this.SetActiveTutorial_BG(true);
			this.m_TextAniScript.ShowText(this.m_TutorialLabel, Locale.Get(this.m_Desc + "19", new object[0]));
			UI_OPMainLobby_Character.Instance.SetStanceEffect();
			break;
		case TutorialUICustom.eStanceStep.Stance_Reward2:
			this.SetActiveTutorial_Char(false, false);
			this.SetActiveTutorial_BG(true);
			// Requests state 2. A successful reply clears m_Active and routes to StanceEnd, and
			// clicks keep reaching this method either way.
			this.InGameReward(2);
			break;
		case TutorialUICustom.eStanceStep.ClickStage:
			this.SetEffectClickHere(true, 1);
			this.SetButton(this.m_Tutorial_InGame_Obj[1], true);
			break;
		case TutorialUICustom.eStanceStep.ClickMap:
			this.SetEffectClickHere(false, 0);
			this.SetEffectClickHere(true, 2);
			this.RemoveAll(this.m_Tutorial_InGame_Obj[1]);
			this.ReSetObj();
			this.SetButton(this.m_Tutorial_InGame_Obj[2], true);
			break;
		case TutorialUICustom.eStanceStep.Shop_Intro:
			this.SetActiveTutorial_Char(true, false);
			this.RemoveAll(this.m_Tutorial_InGame_Obj[2]);
			this.ReSetObj();
			this.SetEffectClickHere(false, 0);
			this.m_TextAniScript.ShowText(this.m_TutorialLabel, Locale.Get(this.m_Desc + "33", new object[0]));
			break;
		case TutorialUICustom.eStanceStep.Shop_ShowItem:
			this.SetActiveTutorial_Char(false, false);
			this.SetButton(this.m_Tutorial_InGame_Obj[3], false);
			this.SetEffect(TutorialUICustom.eStepEffect.Shop_ShowItem, true, 0f, 0f);
			break;
		case TutorialUICustom.eStanceStep.Shop_ShowItem_Intro:
			this.SetActiveTutorial_Char(true, false);
			this.RemoveAll(this.m_Tutorial_InGame_Obj[3]);
			this.ReSetObj();
			this.m_TextAniScript.ShowText(this.m_TutorialLabel, Locale.Get(this.m_Desc + "34", new object[0]));
			break;
		case TutorialUICustom.eStanceStep.Shop_ItemBuy:
			this.SetActiveTutorial_Char(false, false);
			this.SetEffectClickHere(true, 3);
			this.SetButton(this.m_Tutorial_InGame_Obj[4], true);
			break;
		// End of the stance lesson: all overlays are cleared and routing is left at StanceEnd.
		case TutorialUICustom.eStanceStep.Shop_ItemBuy_Message:
			this.SetActive_EscBtnObj(false);
			this.m_bStance = false;
			this.RemoveAll(this.m_Tutorial_InGame_Obj[4]);
			this.ReSetObj();
			this.SetActiveTutorial_Char(false, false);
			this.SetActiveTutorial_BG(false);
			this.SetEffectClickHere(false, 0);
			this.m_TutorialStep = TutorialUICustom.eTutorialStep.StanceEnd;
			break;
		}
		this.m_StanceStepType++;
	}

	/// <summary>
	/// Mystique lesson. Intro1 shows the overlay root and switches routing to MystiqueEnd, so later
	/// clicks come back here.
	/// </summary>
	public void MystiqueNextStep()
	{
		switch (this.m_MystiqueStepType)
		{
		case TutorialUICustom.eMystiqueStep.Intro1:
			this.SetActive_EscBtnObj(true);
			this.m_bMystique = true;
			this.m_Tutorial.SetActive(true);
			this.SetActiveTutorial_Char(true, false);
			this.m_TutorialStep = TutorialUICustom.eTutorialStep.MystiqueEnd;
			this.SetActiveTutorial_BG(true);
			this.m_TextAniScript.ShowText(this.m_TutorialLabel, Locale.Get(this.m_Desc + "22", new object[0]));
			break;
		case TutorialUICustom.eMystiqueStep.Intro2:
			this.m_TextAniScript.ShowText(this.m_TutorialLabel, Locale.Get(this.m_Desc + "23", new object[0]));
			break;
		case TutorialUICustom.eMystiqueStep.Intro3:
			this.SetActiveTutorial_Char(false, false);
			this.SetActiveTutorial_BG(false);
			this.SetEffectClickHere(true, 12);
			this.SetEffect(TutorialUICustom.eStepEffect.InGame_Hide_Btn, true, 0f, 0f);
			// Needs UI_SkillStore.Instance, so the skill store must be open by this step.
			this.SetButton(UI_SkillStore.Instance.m_Tutorial_MystiqueBtn, true);
			break;
		case TutorialUICustom.eMystiqueStep.Intro4:
			this.RemoveAll(UI_SkillStore.Instance.m_Tutorial_MystiqueBtn);
			this.ReSetObj();
			this.SetEffectClickHere(false, 0);
			// Fist_ShowItem runs for 2 seconds, after which Update calls ClickText and this method
			// runs Intro5 without a click.
			this.SetEffect(TutorialUICustom.eStepEffect.Fist_ShowItem, true, 0f, 0f);
			break;
		case TutorialUICustom.eMystiqueStep.Intro5:
			this.SetActiveTutorial_Char(true, false);
			this.SetActiveTutorial_BG(true);
			this.SetEffect(TutorialUICustom.eStepEffect.InGame_Hide_Btn, false, 0f, 0f);
			this.m_TextAniScript.ShowText(this.m_TutorialLabel, Locale.Get(this.m_Desc + "24", new object[0]));
			break;
		case TutorialUICustom.eMystiqueStep.Intro6:
			this.SetActiveTutorial_Char(false, false);
			this.SetActiveTutorial_BG(false);
			this.SetEffectClickHere(true, 16);
			this.SetEffect(TutorialUICustom.eStepEffect.Mystique_Hide_Btn, true, 0f, 0f);
			this.m_Tutorial_TempBtn.AddComponent<TutorialButtonClick>();
			break;
		case TutorialUICustom.eMystiqueStep.Intro7:
			// The mystique lesson is marked checked on the player before the confirm step, so
			// leaving after this point still counts it.
			PlayerInfo.Instance.Check_Tutorial(PlayerInfo.eTutorialStep.Mystique);
			this.RemoveAll(this.m_Tutorial_TempBtn);
			this.SetEffectClickHere(false, 0);
			this.SetEffect(TutorialUICustom.eStepEffect.Mystique_Hide_Btn, false, 0f, 0f);
			this.m_Tutorial_Confirm_Btn.AddComponent<TutorialButtonClick>();
			break;
		case TutorialUICustom.eMystiqueStep.Intro8:
			this.RemoveAll(this.m_Tutorial_Confirm_Btn);
			this.SetActiveTutorial_Char(true, false);
			this.SetActiveTutorial_BG(true);
			this.m_TextAniScript.ShowText(this.m_TutorialLabel, Locale.Get(this.m_Desc + "25", new object[0]));
			break;
		case TutorialUICustom.eMystiqueStep.Intro9:
			this.SetActive_EscBtnObj(false);
			this.m_bMystique = false;
			this.SetActiveTutorial_Char(false, false);
			this.SetActiveTutorial_BG(false);
			break;
		}
		this.m_MystiqueStepType++;
	}

	/// <summary>
	/// Artifact lesson. Intro1 switches routing to ArtifactEnd, and Intro2 requests state 3 before
	/// the hands-on steps.
	/// </summary>
	public void ArtifactNextStep()
	{
		switch (this.m_ArtifactStepType)
		{
		case TutorialUICustom.eArtifactStep.Intro1:
			this.SetActive_EscBtnObj(true);
			this.m_bArtifact = true;
			this.m_Tutorial.SetActive(true);
			this.m_TutorialStep = TutorialUICustom.eTutorialStep.ArtifactEnd;
			this.SetActiveTutorial_Char(true, false);
			this.SetActiveTutorial_BG(true);
			this.m_TextAniScript.ShowText(this.m_TutorialLabel, Locale.Get(this.m_Desc + "26", new object[0]));
			break;
		case TutorialUICustom.eArtifactStep.Intro2:
			this.SetActiveTutorial_Char(false, false);
			PlayerInfo.Instance.Check_Tutorial(PlayerInfo.eTutorialStep.Artifact);
			// A successful reply keeps routing at ArtifactEnd and shows the reward, so the next
			// click runs the Intro7 case.
			this.InGameReward(3);
			break;
		case TutorialUICustom.eArtifactStep.Intro7:
			this.SetActiveTutorial_Char(true, false);
			this.SetActiveTutorial_BG(true);
			this.SetEffect(TutorialUICustom.eStepEffect.InGame_Hide_Btn, false, 0f, 0f);
			this.m_TextAniScript.ShowText(this.m_TutorialLabel, Locale.Get(this.m_Desc + "27", new object[0]));
			break;
		case TutorialUICustom.eArtifactStep.Intro8:
			this.SetActiveTutorial_Char(false, false);
			this.SetActiveTutorial_BG(false);
			this.SetButton(UI_SkillStore.Instance.m_Tutorial_MystiqueBtn, true);
			this.SetEffectClickHere(true, 12);
			this.SetEffect(TutorialUICustom.eStepEffect.Artifact_Hide_Btn1, true, 0f, 0f);
			break;
		case TutorialUICustom.eArtifactStep.Intro9:
			this.ReSetObj();
			this.SetEffectClickHere(false, 0);
			this.SetEffectClickHere(true, 17);
			this.SetEffect(TutorialUICustom.eStepEffect.Artifact_Hide_Btn1, false, 0f, 0f);
			this.SetEffect(TutorialUICustom.eStepEffect.Artifact_Hide_Btn2, true, 0f, 0f);
			// Intro10 removes the component from whatever GetTut_Obj returns at that time, so it
			// must return the same object in both steps.
			this.m_InventoryArtifact.GetTut_Obj().AddComponent<TutorialButtonClick>();
			break;
		case TutorialUICustom.eArtifactStep.Intro10:
			this.SetEffectClickHere(false, 0);
			this.SetEffectClickHere(true, 18);
			this.RemoveAll(this.m_InventoryArtifact.GetTut_Obj());
			this.SetEffect(TutorialUICustom.eStepEffect.Artifact_Hide_Btn2, false, 0f, 0f);
			// Cover placed at y 280 over the equip button step.
			this.SetEffect(TutorialUICustom.eStepEffect.Artifact_Hide_Btn0, true, 0f, 280f);
			this.m_Tutorial_BtnEquip.AddComponent<TutorialButtonClick>();
			break;
		case TutorialUICustom.eArtifactStep.Intro11:
			this.SetEffectClickHere(false, 0);
			this.RemoveAll(this.m_Tutorial_BtnEquip);
			this.SetEffect(TutorialUICustom.eStepEffect.Artifact_Hide_Btn0, false, 0f, 0f);
			this.m_Tutorial_Confirm_Btn.AddComponent<TutorialButtonClick>();
			break;
		case TutorialUICustom.eArtifactStep.Intro12:
			this.RemoveAll(this.m_Tutorial_Confirm_Btn);
			this.SetActiveTutorial_Char(true, false);
			this.SetActiveTutorial_BG(true);
			this.m_TextAniScript.ShowText(this.m_TutorialLabel, Locale.Get(this.m_Desc + "28", new object[0]));
			break;
		case TutorialUICustom.eArtifactStep.Intro13:
			this.SetActive_EscBtnObj(false);
			this.m_bArtifact = false;
			this.SetActiveTutorial_Char(false, false);
			this.SetActiveTutorial_BG(false);
			break;
		}
		this.m_ArtifactStepType++;
	}

	/// <summary>
	/// Spawns tutorial enemy 2 and marks a gameplay lesson active. BrawlerNextStep shows the first
	/// guide.
	/// </summary>
	public void TutorialBrawler()
	{
		this.m_InGameActive = true;
		this.enemy = StreamManager.Instance.SetTutorialEnemy(2);
	}

	/// <summary>
	/// Brawler lesson. In Intro1, bSet picks the click hint: with true the cover ends at x -720
	/// with the right-click hint; with false it stays at 720 with the left-click hint. ClickText
	/// always passes true.
	/// </summary>
	public void BrawlerNextStep(bool bSet = true)
	{
		switch (this.m_BrawlerStepType)
		{
		case TutorialUICustom.eBrawlerStep.Intro1:
			this.SetActive_EscBtnObj(true);
			this.m_bBrawler = true;
			this.m_Tutorial.SetActive(true);
			this.m_TutorialStep = TutorialUICustom.eTutorialStep.BrawlerEnd;
			PlayerInfo.Instance.Check_Tutorial(PlayerInfo.eTutorialStep.Brawler);
			// Whichever branch runs next repositions the cover again.
			this.SetEffect(TutorialUICustom.eStepEffect.InGame_Hide_Btn, true, 720f, 0f);
			if (bSet)
			{
				this.SetEffect(TutorialUICustom.eStepEffect.InGame_Hide_Btn, true, -720f, 0f);
				this.SetEffect(TutorialUICustom.eStepEffect.InGame_RightClick, true, 0f, 0f);
			}
			else
			{
				this.SetEffect(TutorialUICustom.eStepEffect.InGame_Hide_Btn, true, 720f, 0f);
				this.SetEffect(TutorialUICustom.eStepEffect.InGame_LeftClick, true, 0f, 0f);
			}
			break;
		case TutorialUICustom.eBrawlerStep.Intro2:
			this.SetActiveTutorial_Char(true, false);
			this.SetActiveTutorial_BG(true);
			this.SetEffect(TutorialUICustom.eStepEffect.InGame_RightClick, false, 0f, 0f);
			this.SetEffect(TutorialUICustom.eStepEffect.InGame_LeftClick, false, 0f, 0f);
			this.m_TextAniScript.ShowText(this.m_TutorialLabel, Locale.Get(this.m_Desc + "20", new object[0]));
			this.SetEffect(TutorialUICustom.eStepEffect.InGame_Hide_Btn, false, 0f, 0f);
			break;
		case TutorialUICustom.eBrawlerStep.Intro3:
			this.m_TextAniScript.ShowText(this.m_TutorialLabel, Locale.Get(this.m_Desc + "21", new object[0]));
			break;
		case TutorialUICustom.eBrawlerStep.Intro4:
			this.SetActive_EscBtnObj(false);
			this.m_bBrawler = false;
			this.SetActiveTutorial_Char(false, false);
			this.SetActiveTutorial_BG(false);
			this.m_InGameActive = false;
			// The lesson stopped the stream when the brawler came in (GameManager.CheckEnemyInZone).
			GameManager.Instance.SetStreamStop(false);
			break;
		}
		this.m_BrawlerStepType++;
	}

	/// <summary>
	/// Survival lesson, spread over lobby and run. Intro1 and InGame3 show the rank item for 2
	/// seconds, after which Update advances through ClickText without a click.
	/// </summary>
	public void SuvivalNextStep()
	{
		switch (this.m_SuvivalStepType)
		{
		case TutorialUICustom.eSuvivalStep.Intro1:
			this.SetActive_EscBtnObj(true);
			this.m_bSuvival = true;
			this.m_Tutorial.SetActive(true);
			this.m_TutorialStep = TutorialUICustom.eTutorialStep.SuvivalEnd;
			this.SetActiveTutorial_Char(false, false);
			this.SetActiveTutorial_BG(false);
			this.SetEffect(TutorialUICustom.eStepEffect.Rank_ShowItem, true, 0f, 0f);
			this.SetEffect(TutorialUICustom.eStepEffect.InGame_Hide_Btn, true, 0f, 0f);
			break;
		case TutorialUICustom.eSuvivalStep.Intro2:
			this.SetActiveTutorial_Char(true, false);
			this.SetActiveTutorial_BG(true);
			this.SetEffect(TutorialUICustom.eStepEffect.InGame_Hide_Btn, false, 0f, 0f);
			this.m_TextAniScript.ShowText(this.m_TutorialLabel, Locale.Get(this.m_Desc + "29", new object[0]));
			break;
		case TutorialUICustom.eSuvivalStep.Intro3:
			this.m_TextAniScript.ShowText(this.m_TutorialLabel, Locale.Get(this.m_Desc + "30", new object[0]));
			break;
		case TutorialUICustom.eSuvivalStep.Intro4:
			this.SetActiveTutorial_Char(false, false);
			this.SetEffectClickHere(true, 15);
			this.SetButton(this.m_Tutorial_InGame_Obj[4], true);
			break;
		case TutorialUICustom.eSuvivalStep.Intro5:
			this.RemoveAll(this.m_Tutorial_InGame_Obj[4]);
			this.ReSetObj();
			this.SetEffectClickHere(false, 0);
			this.SetEffectClickHere(true, 19);
			this.SetActiveTutorial_BG(false);
			this.SetEffect(TutorialUICustom.eStepEffect.Rank_Hide_Btn, true, 0f, 0f);
			this.m_Tutorial_SuvivalFriendStart_Btn.AddComponent<TutorialButtonClick>();
			break;
		case TutorialUICustom.eSuvivalStep.Intro6:
			this.SetEffectClickHere(false, 0);
			this.RemoveAll(this.m_Tutorial_SuvivalFriendStart_Btn);
			// The lobby part ends as the run starts. InGame1 continues once the lesson is called
			// again during play.
			this.m_InGameActive = true;
			break;
		case TutorialUICustom.eSuvivalStep.InGame1:
			this.m_Tutorial.SetActive(true);
			this.SetActiveTutorial_Char(true, false);
			this.SetActiveTutorial_BG(true);
			this.SetEffect(TutorialUICustom.eStepEffect.Rank_Hide_Btn, false, 0f, 0f);
			this.m_TextAniScript.ShowText(this.m_TutorialLabel, Locale.Get(this.m_Desc + "31", new object[0]));
			PlayerInfo.Instance.Check_Tutorial(PlayerInfo.eTutorialStep.Suvival);
			break;
		case TutorialUICustom.eSuvivalStep.InGame2:
			this.SetActiveTutorial_Char(false, false);
			this.SetActiveTutorial_BG(false);
			this.m_InGameActive = false;
			break;
		case TutorialUICustom.eSuvivalStep.InGame3:
			this.m_Tutorial.SetActive(true);
			this.SetActiveTutorial_BG(false);
			this.SetEffect(TutorialUICustom.eStepEffect.Rank_ShowItem, true, 0f, 0f);
			this.SetEffect(TutorialUICustom.eStepEffect.InGame_Hide_Btn, true, 0f, 0f);
			break;
		case TutorialUICustom.eSuvivalStep.InGame4:
			// The start button stays hidden while the closing survival text is shown.
			UIManager.Instance.m_UIStartBtn.SetActive(false);
			this.SetActiveTutorial_Char(true, false);
			this.SetActiveTutorial_BG(true);
			this.m_Tutorial_SuvivalBackUI.SetActive(false);
			this.SetEffect(TutorialUICustom.eStepEffect.InGame_Hide_Btn, false, 0f, 0f);
			this.m_TextAniScript.ShowText(this.m_TutorialLabel, Locale.Get(this.m_Desc + "32", new object[0]));
			break;
		case TutorialUICustom.eSuvivalStep.InGame5:
			this.SetActive_EscBtnObj(false);
			this.m_bSuvival = false;
			this.SetActiveTutorial_Char(false, false);
			this.SetActiveTutorial_BG(false);
			this.m_Tutorial_SuvivalBackUI.SetActive(true);
			// Final routing value: ClickText has no branch for it, so clicks after this only skip
			// text.
			this.m_TutorialStep = TutorialUICustom.eTutorialStep.TutorialEnd;
			break;
		}
		this.m_SuvivalStepType++;
	}

	/// <summary>
	/// Start pauses the stream and shows the pointer at (0, -210) for 3 seconds. Update then calls
	/// End, which shows the guide with the Etc OK button and sets the text directly, without
	/// animation. m_bTheOne is set and cleared within Start, so IsDone is not held false by it.
	/// </summary>
	public void TheOneStep(TutorialUICustom.eTutorialTheOneStep type)
	{
		switch (type)
		{
		case TutorialUICustom.eTutorialTheOneStep.Start:
			this.SetActive_EscBtnObj(true);
			this.m_bTheOne = true;
			GameManager.Instance.SetStreamStop(true);
			this.m_Tutorial.SetActive(true);
			PlayerInfo.Instance.Check_Tutorial(PlayerInfo.eTutorialStep.TheOne);
			this.SetEffect(TutorialUICustom.eStepEffect.TheOne, true, 0f, -210f);
			this.SetEffect(TutorialUICustom.eStepEffect.InGame_Hide_Btn, true, 0f, 0f);
			this.m_bTheOne = false;
			UIUnitController.Instance.SetTheOne();
			break;
		case TutorialUICustom.eTutorialTheOneStep.End:
			this.SetActive_EscBtnObj(false);
			this.SetActiveTutorial_Char(true, true);
			this.SetActiveTutorial_BG(false);
			this.m_TutorialLabel.text = Locale.Get(this.m_Desc + "39", new object[0]);
			UIUnitController.Instance.m_TheOneGageEffect.SetActive(false);
			break;
		}
	}

	/// <summary>
	/// Alternates on m_SmashStepType: the first call pauses the stream and shows the hint, and the
	/// second resumes it and clears the overlays.
	/// </summary>
	public void SmashRoundStep()
	{
		switch (this.m_SmashStepType)
		{
		case TutorialUICustom.eTutorialSmashRoundStep.Start:
			this.SetActive_EscBtnObj(true);
			this.m_InGameActive = true;
			this.m_TutorialStep = TutorialUICustom.eTutorialStep.SmashEnd;
			this.m_bSmashRound = true;
			PlayerInfo.Instance.Check_Tutorial(PlayerInfo.eTutorialStep.SmashRound);
			GameManager.Instance.SetStreamStop(true);
			this.m_Tutorial.SetActive(true);
			this.SetEffectClickHere(true, 5);
			this.SetEffect(TutorialUICustom.eStepEffect.InGame_Hide_Btn, true, 0f, 0f);
			this.SetActiveTutorial_Char(true, false);
			// Text is set directly, so ClickText finds no animation to skip and routes straight to
			// this method.
			this.m_TutorialLabel.text = Locale.Get(this.m_Desc + "42", new object[0]);
			this.SetActiveTutorial_BG(false);
			break;
		case TutorialUICustom.eTutorialSmashRoundStep.End:
			this.SetActive_EscBtnObj(false);
			this.m_bSmashRound = false;
			this.m_InGameActive = false;
			this.SetActiveTutorial_Char(false, false);
			this.SetActiveTutorial_BG(false);
			this.SetEffectClickHere(false, 0);
			this.SetEffect(TutorialUICustom.eStepEffect.InGame_Hide_Btn, false, 0f, 0f);
			GameManager.Instance.SetStreamStop(false);
			break;
		}
		this.m_SmashStepType++;
	}

	/// <summary>
	/// Pauses the stream and shows a one-off hint with the Etc OK button. Only Hit sets m_bMaxHP,
	/// so only that hint restores life when cleared.
	/// </summary>
	public void EtcStep(TutorialUICustom.eTutorialEtcStep type)
	{
		this.m_bEtc = true;
		this.SetActive_EscBtnObj(true);
		GameManager.Instance.SetStreamStop(true);
		this.m_Tutorial.SetActive(true);
		string text = string.Empty;
		switch (type)
		{
		case TutorialUICustom.eTutorialEtcStep.Miss:
			text = Locale.Get(this.m_Desc + "40", new object[0]);
			break;
		case TutorialUICustom.eTutorialEtcStep.Hit:
			text = Locale.Get(this.m_Desc + "41", new object[0]);
			this.m_bMaxHP = true;
			break;
		}
		this.SetActiveTutorial_Char(true, true);
		this.SetActiveTutorial_BG(false);
		this.SetEffect(TutorialUICustom.eStepEffect.InGame_Hide_Btn, true, 0f, 0f);
		this.m_TutorialLabel.text = text;
	}

	/// <summary>
	/// Resumes the stream and hides the hint. After a Hit hint it heals the hero to full life.
	/// </summary>
	public void EtcStepClear()
	{
		this.m_bEtc = false;
		this.SetActive_EscBtnObj(false);
		GameManager.Instance.SetStreamStop(false);
		this.SetActiveTutorial_Char(false, false);
		this.SetEffect(TutorialUICustom.eStepEffect.InGame_Hide_Btn, false, 0f, 0f);
		if (this.m_bMaxHP)
		{
			this.m_bMaxHP = false;
			GameManager.Instance.m_Hero.Heal(GameManager.Instance.m_Hero.fLifeMax);
			// Cancels the brawl and starts the enemy runaway unless the stage index is 3 while a
			// brawl is on. For example, on stage 2 it always cancels, and on stage 3 mid-brawl it
			// skips both.
			if (Config.m_CurInfo.index != 3 || !BrawlController.IsBrawling)
			{
				BrawlController.Instance.CancelBrawl();
				GameManager.Instance.StartEnemyRunawaySetup();
			}
		}
	}

	public void ReSetInGameCount()
	{
		this.m_Tutorial_Miss = 0;
		this.m_Tutorial_Hit = 0;
	}

	/// <summary>
	/// Counts misses and hits only outside survival, on stages with index 5 or less, for players
	/// with fewer than 5 cleared stages. The third miss shows the miss hint, and every hit shows
	/// the hit hint.
	/// </summary>
	public void Check_TutorialEtcStep(TutorialUICustom.eTutorialEtcStep type)
	{
		if (!GameMode.IsSuvival && Config.m_CurInfo.index <= 5 && PlayerInfo.Instance.m_ClearedStages.Count < 5)
		{
			switch (type)
			{
			case TutorialUICustom.eTutorialEtcStep.Miss:
				this.m_Tutorial_Miss++;
				break;
			case TutorialUICustom.eTutorialEtcStep.Hit:
				this.m_Tutorial_Hit++;
				break;
			}
			if (this.m_Tutorial_Miss >= 3)
			{
				this.m_Tutorial_Miss = 0;
				this.EtcStep(TutorialUICustom.eTutorialEtcStep.Miss);
			}
			if (this.m_Tutorial_Hit >= 1)
			{
				// Life is lifted to 1 so the hero is not at zero while the hit hint is shown;
				// EtcStepClear then heals fully.
				if (GameManager.Instance.m_Hero.Life <= 0f)
				{
					GameManager.Instance.m_Hero.Life = 1f;
				}
				this.m_Tutorial_Hit = 0;
				this.EtcStep(TutorialUICustom.eTutorialEtcStep.Hit);
			}
		}
	}

	/// <summary>
	/// Each lesson shows this object in its first step and hides it in its last.
	/// </summary>
	public void SetActive_EscBtnObj(bool bSet)
	{
		this.m_Tutorial_EscBtn_Obj.SetActive(bSet);
	}
}
