using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

// The fight and the jobs around it through the example's scenes: map, start, taps, death, results, pause, survival, tutorials.
public class PlayTests
{
	static GameManager Game => GameManager.Instance;
	static UIManager UI => UIManager.Instance;
	static Hero Me => GameManager.Instance.m_Hero;
	static string Screen => Commands.Screen();
	const Unit.eDirection L = Unit.eDirection.Left, R = Unit.eDirection.Right;

	static bool Until(Func<bool> done, float seconds = 30f) => GameRun.RunUntil(done, seconds);

	static void Run(params string[] lines) { foreach (var line in lines) { var o = Commands.Run(line); if (o != "") throw new Exception(line + " -> " + o); } }

	static void Launch(string user, string prefs = null)
	{
		s_Frame = null;
		GameRun.Launch(user, prefs);
		Assert.True(Until(() => UI != null && UI.m_SceneLoad && PlayerInfo.Instance.m_bIsLogined, 60));
		Host.Run(1f);
	}

	// A signed-in player past the first-fight tutorial, stages 1..cleared cleared once (grade 1): the server's copy is
	// set between two launches (over one prefs file, if given).
	static GameServer.Account Player(int cleared, Action<GameServer.Account> set = null, string prefs = null)
	{
		string user = "play" + Guid.NewGuid().ToString("N").Substring(0, 8);
		Launch(user, prefs);
		var a = GameServer.FindAccount(user);
		(a.tutorial, a.stamina, a.staminaStamp) = (4, 5, DateTime.Now);
		for (int s = 1; s <= cleared; s++) a.stages[s] = new CustomNetwork.ClearStage { stage = s, count = 1, grade = 1, score = 100 };
		set?.Invoke(a);
		Launch(user, prefs);
		return a;
	}

	static void StartStage(int index)
	{
		Run("click UIManager.SetStoreType_Stage", "click UIManager.OpenShop false " + index, "click UIFriendSelect.UI_GameStart3");
		Assert.True(Until(() => Game.m_IsGameStart));
	}

	// One tap on that half of the screen: press and release.
	static void Tap(Unit.eDirection dir)
	{
		if (dir == L) { Me.InputLeft(); Me.OnReleaseInputLeft(); }
		else { Me.InputRight(); Me.OnReleaseInputRight(); }
		Frames(0.2f);
	}

	static Action s_Frame;   // a look at every frame of a fight
	static void Frames(float seconds) { for (float t = 0; t < seconds - 1e-4f; t += Host.FrameTime) { Host.Frame(); s_Frame?.Invoke(); } }

	// The lesson points at that button: a tap on it does its own job and moves the lesson on.
	static bool Hooked(GameObject go) => go != null && go.GetComponent<TutorialButtonClick>() != null;

	// TutorialUICustom's private state: a running lesson's flag (m_bStance, m_bMystique, m_bArtifact), the in-game step, its enemy.
	static T Lesson<T>(string field) =>
		(T)typeof(TutorialUICustom).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(TutorialUICustom.Instance);

	// Follows the stance lesson from the lobby until it points at the stance shop's exit.
	static void FollowStanceLesson()
	{
		var t = TutorialUICustom.Instance;
		for (int k = 0; k < 20 && !Hooked(UI_FistStore.Instance?.ExitBtn); k++)
		{
			if (Hooked(t.m_Tutorial_Stance_Obj[0])) Run("click LobbyMenu.Open UI_FistStore");
			else if (Hooked(t.m_Tutorial_TempBtn)) Run("click UIStance#0.OpenStanceInfo");
			else if (Hooked(t.m_Tutorial_UIItemInfo_Btn)) Run("click UIItemInfo.OnClickEnchant");
			else if (Hooked(t.m_Tutorial_EntOK_Btn) || Hooked(t.m_Tutorial_Confirm_Btn)) Run("click UI_Popup.OnClickOk");
			Run("click TutorialUICustom.ClickText");
		}
	}

	// The hero takes a tap as an attack: no slow motion, special or push-back running.
	static bool Idle => Time.timeScale == 1f && !Me.m_IsFatalityActive && !Me.m_IsDelayedStrikeActive && !Game.IsEnemyRunaway && !Me.IsDeath
		&& !StreamManager.Instance.GetStreamAttackDelay();

	// Plays like a quick player until done: taps a side with a target in reach (hit decides which), closes hints.
	static bool Fight(Func<bool> done, float seconds = 120f, Func<Unit, bool> hit = null)
	{
		for (float t = 0; t < seconds && !done(); t += 0.2f)
		{
			Unit r = Game.GetTagetEnemy(R), l = Game.GetTagetEnemy(L);
			var ok = BrawlController.IsBrawling ? (u => u == BrawlController.Instance.Brawler) : hit ?? (u => true);   // in a brawl any other tap lets it strike
			if (TutorialUICustom.Instance.m_Tutorial_EtcOKBtn.activeInHierarchy) Run("click TutorialUICustom.EtcStepClear");
			else if (r != null && ok(r)) Tap(R);
			else if (l != null && ok(l)) Tap(L);
			else Frames(0.2f);
		}
		return done();
	}

	[Fact]
	public void WorldMapShowsPagesLockedAndClearedStagesAndTheStageInfo()
	{
		Player(3, a => a.stages[3].grade = 3);
		Run("click UIManager.SetStoreType_Stage");
		Assert.Contains("m_WorldNum: 1/2", Screen);
		var buttons = UIWorldMap.Instance.m_StageButtons;
		Assert.Equal((true, false, true), (buttons[3].GetComponent<UIButton>().isEnabled, buttons[4].GetComponent<UIButton>().isEnabled, buttons[4].lockSprite.enabled));
		Assert.Equal((0.3f, 1f, 0f), (buttons[0].m_ClearLevel.fillAmount, buttons[2].m_ClearLevel.fillAmount, buttons[4].m_ClearLevel.fillAmount));
		Run("click UIWorldMap.NextPage");
		Assert.Contains($"m_WorldName: {Locale.Get("WorldMapName2")}\n  label m_WorldNum: 2/2", Screen);
		Assert.Contains("m_StageButtons0/stageNumLabel: 11", Screen);
		Run("click UIWorldMap.NextPage", "click UIWorldMap.PreviousPage");   // no page 3
		Assert.Contains("m_WorldNum: 1/2", Screen);
		Run("click UI_Stage_Button#4.SelectStage");   // locked: the tap does nothing
		Assert.False(UI.m_Lobby_GameStore.activeSelf);
		Run("click UI_Stage_Button#2.SelectStage");
		string s = Screen;
		Assert.Contains("m_StageName: " + Locale.Get("MobRound") + "(3)", s);
		Assert.Contains("m_StageMission: " + Locale.Get("StageDesc_Kill", 7), s);
		Assert.Contains("m_StageScore: 100", s);
		Assert.Contains("m_StageSuccess: " + Locale.Get("TrySuccessCount", 1), s);
		Assert.Contains("m_NoItemCount: 300", s);
		Assert.Contains("m_FrameBGSprite: Frame_CBG\n  label m_LableName: " + Locale.Get(GameInfo.m_ItemTable["200"].name), s);   // the start slot's item, not a ranked player's
		Assert.All(UI.m_Lobby_GameStore.GetComponent<UI_StageInfo>().m_ClearLevel, star => Assert.True(star.activeSelf));
	}

	[Fact]
	public void StartingAStageWithAFriendChargesStaminaAndShowsTheFight()
	{
		var a = Player(0);
		Run("click UIManager.SetStoreType_Stage", "click UI_Stage_Button#0.SelectStage", "set UIFriendSelectBtnControl.m_ToggleSelect true");
		var friend = PlayerInfo.Instance.m_PlayFriend;
		Run("click UIFriendSelect.UI_GameStart3");   // the noodles, then the start
		Assert.True(Until(() => Game.m_IsGameStart));
		Assert.Equal((4, 4), (a.stamina, PlayerInfo.Instance.m_Stamina));
		Assert.True(a.plays.ContainsKey(friend.m_iUserID));
		Assert.Equal((GameMode.eMode.MobRound, 5), (GameMode.m_Mode, StreamManager.Instance.EnemyMax));   // stage 1's row
		Assert.False(UI.m_Lobby.activeSelf);
		Assert.Contains("m_KillCount: 5\n  label m_Wave: 1", Screen);
	}

	[Fact]
	public void AnEnemyFromTheStreamReachesTheHeroAndTheTapOnItsSideKillsIt()
	{
		Player(5);
		StartStage(0);
		Assert.True(Until(() => Game.GetTagetEnemy(R) is Enemy || Game.GetTagetEnemy(L) is Enemy, 20));   // not a thrown weapon
		var side = Game.GetTagetEnemy(R) is Enemy ? R : L;
		var enemy = Assert.IsType<Enemy>(Game.GetTagetEnemy(side));
		Assert.Contains(enemy, StreamManager.Instance.GetEnemyList());
		Assert.True(side == R == enemy.Position.x > Me.Position.x && Math.Abs(enemy.HeroDistance) <= 0.32f + Game.m_GuideSize);
		for (int i = 0; i < 3 && !enemy.IsDeath; i++) Tap(side);   // a hat or a dodge can take a tap
		Assert.True(enemy.IsDeath && Game.KillCount == 1 && RewardManager.Instance.RewardScore > 0);
		Assert.Contains("m_KillCount: 4", Screen);
	}

	[Fact]
	public void AMissedTapCostsTheComboAndStunsTheHero()
	{
		Player(5);
		StartStage(0);
		Assert.True(Fight(() => Game.m_iComboCount >= 1 && Game.IsRedOn != Game.IsBlueOn && Idle && Me.CurWeapon == null, 60));   // bare hands: no throw
		var (empty, kills) = (Game.IsRedOn ? L : R, Game.KillCount);
		Tap(empty);
		Assert.Equal((1, 0, false, 0f), (Me.MissCount, Game.m_iComboCount, RewardManager.Instance.Perfect, UIUnitController.Instance.m_AniTheOneGage.fillAmount));
		Tap(empty == R ? L : R);   // still stunned: nothing happens
		Assert.Equal((1, kills), (Me.MissCount, Game.KillCount));
	}

	[Fact]
	public void TheHeroDyingEndsTheStageInALossWhenTheContinueRunsOut()
	{
		var a = Player(5, a => a.cash = 0);
		int money = a.money;
		StartStage(0);
		Assert.True(Until(() => UI.m_PopupRevival.gameObject.activeSelf, 90) && Me.IsDeath);   // no taps: the enemies beat the hero down
		Assert.Contains("m_LabelMessage: " + Locale.Get("RevivalPopup", Config.Instance.continuePrice), Screen);
		Assert.True(Until(() => UI.m_UIResult.activeSelf, 12) && !Game.GameWin);   // the 10 s timer declines
		Assert.Contains("Front_Label: DEFEAT", Screen);
		Host.Run(3f);
		Assert.Contains("m_GameMoney_Label: " + Config.m_Stages[0].rewardValue1 / 2, Screen);   // half the stage's money
		Assert.Equal((money + Config.m_Stages[0].rewardValue1 / 2, 1), (a.money, a.stages[1].count));
		Run("click UIManager.RetryStageStart");
		Assert.True(Until(() => Game.m_IsGameStart) && Config.Instance.wave == 0 && Game.KillCount == 0);
	}

	[Fact]
	public void BeatingTheStageWinsAndTheResultShowsWhatTheServerGave()
	{
		var a = Player(5, a => a.stages[1].count = 2);
		int money = a.money, ads = InterstitialAd.ShowCount;
		StartStage(0);
		Assert.True(Fight(() => UI.m_UIResult.activeSelf));
		Run("wait 1");
		Assert.Matches("m_Victory_F: (VICTORY|PERFECT)", Screen);
		Assert.Equal((true, 3, 2, 0), (Game.GameWin, a.stages[1].count, a.stages[1].grade, a.score));   // the 3rd clear: grade 2; the league counts survival only
		var result = UIPanel_ResultControl.Instance.m_GameResultPacket;
		Run("click UIPanel_RewardBox.OpenPreasentDraw2");
		var box = UIPanel_ResultControl.Instance.m_Selecttreasure.GetComponent<UIPanel_RewardBox>().m_Item2;
		Assert.True(box.bResult);
		Assert.Equal((result.reward.type, result.reward.amount), (UIAtlasManager.Instance.GetTypeNum(box.m_Item.type), box.m_Item.count));
		Run("click UIPanel_ResultControl.RewardBoxResultOK");
		Assert.Contains("LevelSlot_Amount0: " + Config.m_Stages[0].gradeRewardValue2, Screen);   // grade 2's cash
		Run("click UIPanel_ResultControl.LevelRewardResultOK", "wait 3");
		string s = Screen;
		Assert.Contains($"m_GameScore_Label: {RewardManager.Instance.RewardScore:n0}", s);
		int shown = int.Parse(s.Split('\n').First(l => l.Contains("m_GameMoney_Label")).Split(": ")[1]);
		Assert.Equal(a.money - money, shown);
		Run("click UIManager.NextStageStart");
		Assert.True(Until(() => Game.m_IsGameStart) && Config.Instance.wave == 1);
		Run("click UIManager.Quit_Game");
		Assert.True(UI.m_Lobby.activeSelf && UI.m_Lobby_WorldMap.activeSelf);
		Assert.Equal(ads, InterstitialAd.ShowCount);   // every 6th stage only
	}

	[Fact]
	public void AFriendCutsInAfterTheFirstDeathAndAPaidContinueAfterTheNext()
	{
		var a = Player(5, a => a.cash = 100);
		Run("click UIManager.SetStoreType_Stage", "click UIManager.OpenShop false 0", "set UIFriendSelectBtnControl.m_ToggleSelect true",
			"click UIFriendSelect.UI_GameStart3");
		Assert.True(Until(() => Game.m_IsGameStart) && Until(() => Me.IsDeath, 90));
		Assert.True(Until(() => Game.m_IsGameStart && !Me.IsDeath, 5) && Screen.Contains("Front_Label: Revival"));   // the friend's cut-in
		Assert.True(Until(() => UI.m_PopupRevival.gameObject.activeSelf, 90));
		Run("click UI_Popup.OnClickOk");
		Assert.Equal((70, 70), (a.cash, PlayerInfo.Instance.m_Cash));
		Assert.True(Game.m_IsGameStart && !Me.IsDeath && !UI.m_PopupRevival.gameObject.activeSelf);
	}

	[Fact]
	public void PauseFreezesTheGameResumeCountsDownAndQuitGoesBackWithoutAResult()
	{
		var a = Player(5);
		StartStage(0);
		Run("key Escape");
		Assert.Contains("[m_InGame_Pause]\n  label m_StageInfo_Label: " + Locale.Get("WorldMapName1") + " (1)", Screen);
		float life = Me.Life;
		Run("wait 5");
		Assert.Equal((life, 0f), (Me.Life, Time.timeScale));
		Run("click UI_InGame_Pause.Start_Continue_Game");
		Assert.Contains("_CountLabel: 3", Screen);
		Run("wait 3");
		Assert.True(!UI.m_InGame_Pause.gameObject.activeSelf && Time.timeScale > 0);
		Host.Pause(true);   // the app goes to the background
		Assert.True(UI.m_InGame_Pause.gameObject.activeSelf);
		Run("click UIManager.Quit_Game");
		Assert.True(UI.m_Lobby.activeSelf && !UI.m_UIResult.activeSelf && !Game.m_IsGameStart && a.score == 0);
	}

	[Fact]
	public void KillsInARowCountTheComboWithFlyIns()
	{
		Player(5);
		StartStage(0);   // five enemies, no healer
		var shown = new System.Collections.Generic.HashSet<string>();
		s_Frame = () => shown.Add(UIFlyIn.Instance.Front_Label.text);
		Assert.True(Fight(() => Game.m_iComboCount == 5, 60));
		Assert.Contains("m_ComboCount: 5", Screen);
		Assert.True(shown.Contains("SUPER COMBO") || Screen.Contains("HUDText: +25"));   // its banner (a fly-in of the same frame covers it) or its bonus
		Assert.Equal(5 / 30f, UIUnitController.Instance.m_AniTheOneGage.fillAmount, 3);   // The One's gauge: a 30th a kill in a row
	}

	[Fact]
	public void TheOneLessonFillsTheGaugeAndTheOneStartsWhenTapped()
	{
		Player(6);
		StartStage(6);   // stage 7: the lesson for a player with fewer than 7 stages cleared
		var gauge = UIUnitController.Instance.m_AniTheOneGage;
		Assert.True(Fight(() => gauge.fillAmount >= 1f, 30));
		Assert.True(Fight(() => !StreamManager.Instance.m_bStreamStop && Idle, 10));   // its hint closed
		Run("click UIUnitController.StartTheOne");
		Assert.True(SpecialAttackManager.Instance.IsTheOneActive && Screen.Contains("Front_Label: THE ONE"));
		Assert.True(Fight(() => !SpecialAttackManager.Instance.IsTheOneActive, 30));
		Assert.Equal(0f, gauge.fillAmount);
	}

	[Fact]
	public void ABrawlerThatReachesTheHeroBrawlsUntilBeatenAndIsFinishedByAnAssault()
	{
		Player(5);
		StartStage(2);   // stage 3 sends a brawler
		Assert.True(Fight(() => BrawlController.IsBrawling, 60, u => !(u is Enemy e && e.IsBrawler)));
		var (brawler, kills) = (BrawlController.Instance.Brawler, Game.KillCount);
		Assert.Contains("Front_Label: BRAWL", Screen);
		bool assault = false;
		s_Frame = () => assault |= Me.m_IsFatalityActive && Me.m_FatalityType == Character.eFatalityType.Assault;
		Assert.True(Fight(() => Game.KillCount > kills && brawler.IsDeath, 20) && assault && !BrawlController.IsBrawling);
	}

	[Fact]
	public void SurvivalRunsWaveAfterWaveUsesTheBoostersAndReportsTheScoreThenTheHudIsSetForAStage()
	{
		string prefs = System.IO.Path.GetTempFileName();
		var a = Player(5, x =>
		{
			(x.attendCount, x.lastAttend) = (3, DateTime.Today.AddDays(-1));   // today: the board's 4th day
			(x.tutorialFlags, x.stages[3].score) = (1 << (int)PlayerInfo.eTutorialStep.Suvival, 700);   // past the survival lesson
		}, prefs);
		Assert.True(UI.m_AttendCheck.gameObject.activeSelf && PlayerInfo.Instance.m_BoosterItems[1] == 1);   // its life booster (Booster1 1)
		Launch(a.login, prefs);   // the next run keeps it
		int ads = InterstitialAd.ShowCount;
		Run("click UIManager.SetStoreType_Survival", "click UIFriendSelect.UI_GameStart3");
		Assert.True(Until(() => Game.m_IsGameStart) && StoreItemManager.Instance.m_UseingItem.Contains(1));
		var (hud, rank) = (UIHUD.Instance, UIHUD.Instance.m_UIHUD_RankScore);   // set for survival: fever gauge, no time, a ranked player
		Assert.True(hud.m_FeverBar.transform.parent.parent.gameObject.activeSelf && !hud.m_timeUI.activeSelf && rank.m_Rank_Show.activeSelf);
		var above = PlayerInfo.Instance.m_RankingList.Single(r => r.m_iRank.ToString() == rank.m_RankNum.text);
		Assert.Equal((above.m_iScore.ToString(), above.m_NickName), (rank.m_RankScore.text, rank.m_RankPlayerName.text));
		Assert.Equal(0, PlayerInfo.Instance.m_BoosterItems[1]);   // used up
		Assert.True(Fight(() => Config.Instance.wave >= 1 && Game.TotalKillCount >= Config.Instance.survivalKillCountForAd, 200));
		Assert.Contains("m_Wave: " + (Config.Instance.wave + 1), Screen);
		Assert.True(Until(() => Me.IsDeath, 120) && Until(() => !Me.IsDeath, 5));   // the life booster revives once
		Assert.True(Until(() => UI.m_PopupRevival.gameObject.activeSelf, 120));
		Run("click UI_Popup.OnClickCancel");
		Assert.True(Until(() => UI.m_UIResult.activeSelf, 10));
		Host.Run(1f);
		Assert.Contains($"ReportScore LEADERBOARD_ID {Game.TotalKillCount}", Local.Calls);
		Assert.Equal(RewardManager.Instance.RewardScore, a.score);
		Assert.True(UIPanel_ResultControl.Instance.m_Selecttreasure.activeSelf);   // survival always draws a box
		Run("click UIPanel_RewardBox.OpenPreasentDraw1", "click UIPanel_ResultControl.RewardBoxResultOK", "wait 3", "click UIPanel_Result.Result_OK");
		Assert.Equal(ads + 1, InterstitialAd.ShowCount);
		Assert.True(UI.m_Lobby_GameStore.activeSelf && UI.m_StoreType == UIManager.eStoreType.Survival);
		Assert.False(hud.gameObject.activeInHierarchy);   // no HUD in the lobby
		Run("click UIManager.StoreBack");
		StartStage(2);
		Assert.True(rank.m_Stage_Show.activeSelf && !rank.m_Rank_Show.activeSelf && !hud.m_FeverBar.transform.parent.parent.gameObject.activeSelf);
		Assert.Contains("m_StageScore: 700", Screen);   // this stage's best
	}

	[Fact]
	public void ANewPlayerLearnsToFightStepByStepGetsTheTutorialRewardAndEquipsTheRewardMystiqueInItsLesson()
	{
		string user = "play" + Guid.NewGuid().ToString("N").Substring(0, 8);
		Launch(user);
		var t = TutorialUICustom.Instance;
		Assert.True(Until(() => Game.m_IsGameStart && t.m_InGameActive && !t.m_TextAniScript.IsLabelAni));
		Assert.Contains("m_Tutorial_Label: " + Locale.Get("~Tutorial_desc_1"), Screen);
		int step = Lesson<int>("m_StepType");
		Run("click TutorialUICustom.ClickText");   // one click, one step; the next text starts typing
		Assert.Equal(step + 1, Lesson<int>("m_StepType"));
		Assert.True(t.m_TextAniScript.IsLabelAni);   // a click while it types only completes it
		Run("click TutorialUICustom.ClickText");
		Assert.Equal((step + 1, false), (Lesson<int>("m_StepType"), t.m_TextAniScript.IsLabelAni));
		Assert.Contains("m_Tutorial_Label: " + Locale.Get("~Tutorial_desc_2"), Screen);
		bool? behind = null;   // where the coloured enemy is when the lesson says it jumped behind
		for (int i = 0; i < 200 && t.m_InGameActive; i++)
		{
			string next = Lesson<object>("m_StepType").ToString();   // the lesson step that the next click runs
			if (next == "EnemyColour1") UnityEngine.Random.seed = 3;   // draws by which an enemy left to chance stays put
			if (next == "EnemyColour8") behind ??= Lesson<Enemy>("enemy").Position.x < Me.Position.x;
			if (t.m_Tutorial_Char.activeSelf) Run("click TutorialUICustom.ClickText");   // reads on
			else if (Game.IsRedOn || Game.IsBlueOn) { Tap(Game.IsRedOn ? R : L); Run("click TutorialUICustom.ClickText"); }   // does as shown
			else Host.Run(0.2f);
		}
		Assert.False(t.m_InGameActive);
		Assert.True(behind == true && Lesson<Enemy>("enemy").IsDeath);   // jumped left after the right tap; the left tap ended it
		Assert.True(Fight(() => UI.m_UIResult.activeSelf));
		Run("wait 1", "click UIPanel_RewardBox.OpenPreasentDraw3", "click UIPanel_ResultControl.RewardBoxResultOK");
		if (UI.m_UIResult.GetComponentInChildren<UIPanel_ResultControl>().m_ClearLevelReward.activeSelf) Run("click UIPanel_ResultControl.LevelRewardResultOK");
		int money = PlayerInfo.Instance.m_Money;
		Run("wait 3", "click UIPanel_Result.Result_OK");
		Assert.True(Until(() => !t.m_TextAniScript.IsLabelAni, 5) && PlayerInfo.Instance.m_TutorialState == 0);
		Assert.Contains("m_Tutorial_Label: " + Locale.Get("~Tutorial_desc_15"), Screen);
		Run("click TutorialUICustom.ClickText");
		Assert.Equal((1, money + Config.Instance.tutorial1GoldReward, true), (PlayerInfo.Instance.m_TutorialState, PlayerInfo.Instance.m_Money, t.m_Tutorial_Reward.activeSelf));
		FollowStanceLesson();   // the same run goes on: the stance lesson, then the mystique lesson
		Run("click LobbyMenu.Close UI_FistStore");
		for (int k = 0; k < 20 && Lesson<bool>("m_bStance"); k++) Run("click TutorialUICustom.ClickText");
		Run("click UIManager.StoreBack", "click UIManager.UISet_MystiqueStore");
		for (int k = 0; k < 20 && Lesson<bool>("m_bMystique"); k++)
		{
			if (Hooked(UI_SkillStore.Instance.m_Tutorial_MystiqueBtn)) Run("click UI_SkillStore.OpenInventory_Change1");
			else if (Hooked(t.m_Tutorial_Confirm_Btn)) Run("click UI_Popup.OnClickOk");
			else if (Hooked(t.m_Tutorial_TempBtn)) Run("click UISlotMystique#0.OnClickEquip");   // the reward's row
			Run("click TutorialUICustom.ClickText");
		}
		var a = GameServer.FindAccount(user);
		Assert.Equal(a.items.Single(i => i.itemOriginalID == Config.Instance.tutorial1ItemReward.ToString()).itemID, Assert.Single(a.mystiques));
	}

	[Fact]
	public void TheBrawlerLessonOnStageThreeLetsTheStageGoOn()
	{
		Player(2);
		StartStage(2);
		var t = TutorialUICustom.Instance;
		Assert.True(Fight(() => t.m_bBrawler || UI.m_UIResult.activeSelf, 60, u => !(u is Enemy e && e.IsBrawler)));
		Assert.True(t.m_bBrawler && StreamManager.Instance.m_bStreamStop);   // the brawler came in: the lesson holds the stream
		Tap(Game.GetTagetEnemy(R) is Enemy { IsBrawler: true } ? R : L);   // the tap on the brawler reads on
		Assert.True(Until(() => !t.m_TextAniScript.IsLabelAni, 5));
		Assert.Contains("m_Tutorial_Label: This is a brawler: it takes many hits.", Screen);   // the lesson's text says what it shows
		while (t.m_bBrawler) Run("click TutorialUICustom.ClickText");
		Assert.False(StreamManager.Instance.m_bStreamStop);
		Assert.True(Fight(() => UI.m_UIResult.activeSelf) && Game.GameWin);
	}

	[Fact]
	public void WithoutStaminaTheStartOffersTheNoodleShop()
	{
		var a = Player(0, a => a.stamina = 0);
		Run("click UIManager.SetStoreType_Stage", "click UI_Stage_Button#0.SelectStage", "click UIFriendSelect.UI_GameStart3");
		Assert.Contains("m_LabelMessage: " + Locale.Get("LackOfStamina"), Screen);
		Run("click UI_Popup.OnClickOk", "wait 3");
		Assert.True(UI.m_CashStore.gameObject.activeSelf && UI.m_CashStore.eShopType == UICashShop.eType.Stamina);
		Assert.False(Game.m_IsGameStart);
		Assert.Equal(0, a.stamina);
	}

	[Fact]
	public void AGuestsRunEndsAtTheLogInPanelWhereAnotherRunOrALogInWorks()
	{
		GameRun.Launch(null);   // no Google account: the log-in panel
		for (int run = 0; run < 2; run++)
		{
			Run("click UILogin.GuestLogin");
			Assert.True(Until(() => Game != null && Game.m_IsGameStart, 60));
			Assert.True(Until(() => Application.loadedLevelName == "SplashScene01" && UILogin.Instance.m_PanelLogin.activeSelf, 120));   // no taps: the hero dies
			Host.Run(2f);
			Assert.True(Application.loadedLevelName == "SplashScene01" && UILogin.Instance.m_PanelLogin.activeSelf);
		}
		string id = "guest" + Guid.NewGuid().ToString("N").Substring(0, 8);
		Run($"set UILogin.m_JoinID {id}", "set UILogin.m_JoinPW pw", "set UILogin.m_JoinConfirmPW pw", "click UILogin.Join");
		Assert.True(Until(() => UI != null && UI.m_SceneLoad, 30));
		Assert.Equal((GameServer.FindAccount(id).id, id), (PlayerInfo.Instance.m_PlayerID, PlayerInfo.Instance.m_LoginID));
	}

	[Fact]
	public void AfterALogOutAndLogInTheStageStillHasEnemies()
	{
		Player(5);
		StartStage(0);
		Assert.True(Fight(() => Game.KillCount >= 2, 30));   // coins dropped, some not yet picked up
		var (output, log) = (Console.Out, new System.IO.StringWriter());
		Console.SetOut(log);
		try
		{
			Run("key Escape", "click UIManager.Quit_Game", "click UIManager.LogOut", "click UI_Popup.OnClickOk");
			Assert.True(Until(() => UI != null && UI.m_SceneLoad && PlayerInfo.Instance.m_bIsLogined, 30));   // signed in again
			Host.Run(1f);
			StartStage(0);
			Assert.True(Until(() => StreamManager.Instance.GetEnemyList().Count > 0, 20));
		}
		finally { Console.SetOut(output); }
		Assert.DoesNotContain("Exception", log.ToString());
	}

	[Fact]
	public void ANewPlayerOpeningSurvivalGetsTheSurvivalLessonThroughToItsEnd()
	{
		Player(5, a => a.tutorial = 2);   // past the stage lessons (first fight, stance)
		var t = TutorialUICustom.Instance;
		void Reads(string key) { Assert.True(Until(() => t.m_Tutorial_Char.activeSelf && !t.m_TextAniScript.IsLabelAni, 5)); Assert.Contains("m_Tutorial_Label: " + Locale.Get(key), Screen); }
		Run("click UIManager.SetStoreType_Survival");
		Assert.True(t.m_bSuvival);
		Reads("~Tutorial_desc_29");
		for (int k = 0; k < 10 && !Hooked(t.m_Tutorial_SuvivalFriendStart_Btn); k++) Run("click TutorialUICustom.ClickText");   // reads on, taps the highlighted button
		Run("click UIFriendSelect.UI_GameStart3", "click TutorialUICustom.ClickText");   // the highlighted start
		Assert.True(Until(() => Game.m_IsGameStart));
		Reads("~Tutorial_desc_31");
		Run("click TutorialUICustom.ClickText", "click TutorialUICustom.ClickText");
		Assert.True(Until(() => UI.m_PopupRevival.gameObject.activeSelf, 120));   // no taps: the hero dies
		Run("click UI_Popup.OnClickCancel");
		Assert.True(Until(() => UI.m_UIResult.activeSelf, 10));
		Run("click UIPanel_RewardBox.OpenPreasentDraw1", "click UIPanel_ResultControl.RewardBoxResultOK", "wait 3", "click UIPanel_Result.Result_OK");
		for (int i = 0; i < 5 && t.m_bSuvival; i++) Run("wait 2", "click TutorialUICustom.ClickText");   // back in the lobby: the last words
		Assert.Equal((TutorialUICustom.eTutorialStep.TutorialEnd, false, true), (t.m_TutorialStep, t.m_bSuvival, PlayerInfo.Instance.m_Tutorial_Suvival));
	}

	[Fact]
	public void ANewPlayerFollowingTheArtifactLessonEndsWithTheStartArtifactEquipped()
	{
		var a = Player(5, x => x.tutorial = 2);   // past the stage lessons
		var t = TutorialUICustom.Instance;
		Run("click UIManager.UISet_ArtifactStore");
		for (int k = 0; k < 20 && Lesson<bool>("m_bArtifact"); k++)
		{
			if (Hooked(UI_SkillStore.Instance.m_Tutorial_MystiqueBtn)) Run("click UI_SkillStore.OpenInventory_Change1");
			else if (Hooked(t.m_InventoryArtifact.GetTut_Obj())) Run("click UI_ShopItem_SelectAritifact#0.Open_Control_Panel");
			else if (Hooked(t.m_Tutorial_BtnEquip)) Run("click UIItemInfo.OnClickEquip");
			else if (Hooked(t.m_Tutorial_Confirm_Btn)) Run("click UI_Popup.OnClickOk");
			Run("click TutorialUICustom.ClickText");
		}
		Assert.False(Lesson<bool>("m_bArtifact"));
		Assert.Equal(a.items.Single(i => i.itemOriginalID == Config.Instance.startArtifact.ToString()).itemID, Assert.Single(a.artifacts));
	}

	[Fact]
	public void TheStanceLessonEnchantsTheStanceAndClosesItsInfoPopup()
	{
		var a = Player(5, x => x.tutorial = 1);   // past the first fight: the lesson starts in the lobby
		FollowStanceLesson();
		Assert.False(UIManager.PopupItemInfo.gameObject.activeSelf);   // the stance info popup closed
		Assert.Equal(2, a.items.Single(i => i.itemID == a.stance).level);
	}
}
