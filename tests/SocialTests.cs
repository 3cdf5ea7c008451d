using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;
using static GameRun;

// Mail, missions and achievements, ranking and league, friends and a player's detail: each through the example's
// lobby as a returning player (the first fight behind them) against the server stand-in and its seeded players
// (Bruce, Jackie, Donnie, Jet; a new player has Bruce as friend, a request from Jackie and two gifts).
public class SocialTests
{
	const int Bruce = 1;

	static void Launch(string user)
	{
		GameRun.Launch(user);
		Assert.True(RunUntil(() => PlayerInfo.Instance.m_bIsLogined && GameServer.FindAccount(user) != null
			&& (GameServer.FindAccount(user).tutorial < 4 || UIManager.Instance != null && UIManager.Instance.m_SceneLoad)));
		Host.Run(1);
	}

	// A new player signs in, has the tutorial state of one who has played before, and signs in again.
	static string Lobby(string prefix)
	{
		string user = prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
		Launch(user);
		GameServer.FindAccount(user).tutorial = 4;
		Launch(user);
		return user;
	}

	// Runs the typed lines and returns the screen after them.
	static string Run(params string[] lines)
	{
		string printed = string.Concat(lines.Select(Commands.Run));
		Assert.DoesNotContain("error:", printed);
		return Commands.Screen();
	}

	static List<T> Shown<T>() where T : Component =>
		Host.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToList();

	// The ranking's panels (the survival store that holds it also lists friends to pick).
	static List<UIUserInfoPanel> Ranked() => Shown<UIUserInfoPanel>().Where(p => p.GetComponent<UIFriendSelectBtnControl>() == null).ToList();

	[Fact]
	public void MailboxListsGiftsWithTimeLimitsAndReceivesOneAllOrDeletes()
	{
		string user = Lobby("mail");
		var account = GameServer.FindAccount(user);
		account.mail.Add(new CustomNetwork.MessageInfo { messageID = 999999, giftType = (int)CustomNetwork.REWARD_TYPE.ARTIFACT, itemID = 200,
			amount = 1, nickname = "Jet", text = "Mail_FriendGift", receiveLimitTime = DateTimeOffset.UtcNow.AddDays(1).ToUnixTimeSeconds() });
		Assert.Contains("m_LabelMailCount: 2", Commands.Screen());

		string screen = Run("click LobbyMenu.Open UI_Mail", "wait 1");
		Assert.Contains("m_MessageTitleLable: Mail(3)", screen);
		Assert.Contains("[m_EtcItem]\n  sprite m_Message_Icon: Main_Top_Icon_02\n  label m_Message_IconAmount: 10", screen);
		Assert.Contains("m_Message_NickName: GM\n  label m_Message_Text: Welcome to the dojo!", screen);
		Assert.Contains("m_Message_NickName: Bruce", screen);
		Assert.Contains("m_SkillItem/m_LableName: Lucky Coin", screen);
		Assert.Contains("LimitTime: " + DateTime.Now.AddDays(7).ToString("yyyy-MM-dd"), screen);
		Assert.Contains("LimitTime: " + DateTime.Now.AddDays(1).ToString("yyyy-MM-dd"), screen);

		screen = Run("click UI_MessageInfo#2.GetMessage", "wait 1");
		Assert.Contains("m_MessageTitleLable: Mail(2)", screen);
		Assert.Contains("m_LabelMailCount: 2", screen);
		Assert.Contains(PlayerInfo.Instance.m_Items, i => i.itemIndex == "200" && account.items.Exists(s => s.itemID == i.id));

		int cash = account.cash;
		screen = Run("click UI_MessageInfo#0.DeleteMessage", "wait 1");
		Assert.Contains("m_Lable: Message deleted.", screen);
		Assert.Contains("m_MessageTitleLable: Mail(1)", screen);
		Assert.Contains("m_LabelMailCount: 1", screen);
		Assert.Equal(cash + 10, account.cash);   // the code deletes by receiving
		Assert.True(UI_OPMainLobby_Character.Instance.m_MailBadge.activeSelf);

		int stamina = account.stamina;
		screen = Run("click UI_Mail.GetMessageAll", "wait 1");
		Assert.Contains("m_MessageTitleLable: Mail\n", screen);
		Assert.Contains("m_LabelMailCount: 0", screen);
		Assert.False(UI_OPMainLobby_Character.Instance.m_MailBadge.activeSelf);
		Assert.Empty(account.mail);
		Assert.Equal(stamina + 1, PlayerInfo.Instance.m_Stamina);

		// Receiving all of an empty list sends nothing.
		Run("click LobbyMenu.Close UI_Complete", "click UI_Mail.GetMessageAll", "wait 1");
		Assert.False(UIManager.Instance.m_Complete.activeSelf);
	}

	[Fact]
	public void DailyMissionsCompleteInGameAndAchievementsFollowTheClaims()
	{
		string user = Lobby("mission");
		var account = GameServer.FindAccount(user);
		Local.Calls.Clear();
		string screen = Run("click LobbyMenu.Open UI_Mission", "wait 1");
		Assert.Contains("m_Mission_Desc: Score 3,000 in Stage.\n  label m_Mission_CountMax: 0/3000", screen);
		Assert.DoesNotContain("02_Store__Kungfu_Btn_Buy", screen);

		// A mission not done yet gives nothing.
		int money = account.money;
		Run("click UI_MissionInfo#0.OnClickReward", "wait 1");
		Assert.Equal(money, account.money);
		Assert.False(UIManager.Instance.m_Complete.activeSelf);

		// The game's own checks: a stage of 3000 points, a survival game of 5000, three weapons picked up in a stage.
		GameMode.IsSuvival = false;
		RewardManager.Instance.AddOriginScore(3000);
		MissionManager.Instance.CheckInGameMission(MissionManager.eMissionType2.Score, null);
		Assert.Contains("m_Text: Score 3,000 in Stage.", Commands.Screen());
		GameMode.IsSuvival = true;
		RewardManager.Instance.AddOriginScore(2000);
		MissionManager.Instance.CheckInGameMission(MissionManager.eMissionType2.Score, null);
		GameMode.IsSuvival = false;
		var weapon = new GameObject("weapon").AddComponent<Weapon>();
		for (int i = 0; i < 3; i++) MissionManager.Instance.CheckInGameMission(MissionManager.eMissionType2.Weapon_Equip, weapon);

		screen = Run("click LobbyMenu.Close UI_Mission", "click LobbyMenu.Open UI_Mission", "wait 1");
		Assert.Equal(new[] { true, true, true, false, false }, Shown<UI_MissionInfo>().Select(m => m.m_bSuccess));
		Assert.Contains("m_Mission_CountMax: 3000/3000", screen);

		int cash = account.cash;
		for (int i = 0; i < 3; i++) screen = Run("click UI_MissionInfo#0.OnClickReward", "wait 1");
		Assert.Contains("m_Lable: Mission reward received.", screen);
		Assert.Equal(2, Shown<UI_MissionInfo>().Count);
		Assert.Equal((money + 500, cash + 5), (account.money, account.cash));
		Assert.Contains(PlayerInfo.Instance.m_Items, i => i.itemIndex == "200" && account.items.Exists(s => s.itemID == i.id));

		// Three claimed missions reach the mission achievement: unfinished first, reached before unreached, then by index.
		screen = Run("set UI_Mission.m_ToggleAchieve true", "wait 1");
		Assert.Equal(new[] { "Diligent", "Enchanter", "Lucky Draw", "Good Friend", "Mantis Master", "Climber" },
			Shown<UI_MissionInfo>().Select(m => m.m_Mission_Desc.text.Split(']')[0].TrimStart('[')));
		Assert.Contains("m_Mission_CountMax: 3/3", screen);
		Assert.Contains("ReportProgress ACH_MISSION_1 100", Local.Calls);

		screen = Run("click UI_MissionInfo#0.OnClickReward", "wait 1");
		Assert.Contains("m_Lable: Achievement reward received.", screen);
		Assert.Equal(cash + 15, account.cash);
		Assert.Contains(5, account.achievements);
		Assert.Equal("Done", Shown<UI_MissionInfo>().Last().m_Mission_Reward_Money.text);

		Run("click UIManager.OpenGPGAchievements");
		Assert.Contains("ShowAchievementsUI", Local.Calls);
	}

	[Fact]
	public void RankingShowsTheLeagueAndTheLeagueEndGivesItsRewardAndClass()
	{
		string user = Lobby("rank");
		var account = GameServer.FindAccount(user);
		account.score = 1000000;   // a survival game beyond anyone's
		string screen = Run("click UIManager.SetStoreType_Survival", "wait 1");   // the survival store holds the ranking
		Assert.Contains("m_MyRankInfo/m_LabelRank: 1", screen);
		Assert.Contains("m_MyRankInfo/m_LabelName: " + user, screen);
		Assert.Contains("m_LabelLeague: Bronze League", screen);
		Assert.Matches(@"m_LabelTime: \d+[dhm] \d\d[hms] left", screen);
		Assert.Equal(user, Ranked()[1].m_Info.m_NickName);   // own panel, then the list's first row
		var rankUp = Shown<UIRankUp>().Single();
		Assert.Equal(user, rankUp.m_LabelName.text);
		Assert.NotEqual("0", rankUp.m_LabelChangedRank.text);
		Assert.Contains("m_LabelOrder: Bronze League rank 1", screen);
		Assert.Contains("m_SpriteIcon: 01_Game_Mode_Icon_03", screen);   // the first place's booster

		Local.Calls.Clear();
		Run("click UIManager.OpenGPGLeaderBoard");
		Assert.Equal(new[] { "ShowLeaderboardUI" }, Local.Calls);

		// The league ends: the result popup grants the booster, the first three go up to Silver.
		GameServer.LeagueEnd = DateTime.Now;
		screen = Run("click LobbyMenu.Close UIRanking", "click LobbyMenu.Open UIRanking", "wait 1");
		var result = UIManager.Instance.m_Lobby_Ranking.GetComponent<UIRanking>().m_Reward;
		Assert.True(result.gameObject.activeSelf);
		Assert.Equal(("Bronze League rank 1", "01_Game_Mode_Icon_03", "1"), (result.m_LabelOrder.text, result.m_SpriteIcon.spriteName, result.m_LabelValue.text));
		Assert.Equal(1, PlayerInfo.Instance.m_BoosterItems[3]);
		Assert.Contains("m_LabelLeague: Silver League", screen);
		Assert.Equal((2, 0), (account.leagueGrade, account.score));
		screen = Run("click UIRanking.OnClassChange");
		Assert.Contains("m_LabelLastLeague: Bronze\n  label m_LabelCurLeague: Silver", screen);
		screen = Run("click LobbyMenu.Open UI_Mission", "set UI_Mission.m_ToggleAchieve true", "wait 1");
		Assert.Contains("m_Mission_Desc: [Climber] / Climb 2 leagues.\n  label m_Mission_CountMax: 1/2", screen);   // one class climbed of two
		Run("click LobbyMenu.Close UI_Mission");

		// Shown once: the next list has no result and, the rank being the same, no rank change.
		result.gameObject.SetActive(false);
		rankUp.gameObject.SetActive(false);
		Run("click LobbyMenu.Close UIRanking", "click LobbyMenu.Open UIRanking", "wait 1");
		Assert.False(result.gameObject.activeSelf || rankUp.gameObject.activeSelf);
		Assert.Equal(1, PlayerInfo.Instance.m_BoosterItems[3]);

		// The reward table with no rank stored (0, as before a first rank): a row a league, the own one lit with no tier marked.
		PlayerInfo.Instance.m_LeagueRank = 0;
		Assert.Contains("m_LeagueRankInfo: " + Locale.Get("LeagueRankInfo"), Run("click LobbyMenu.Open UIRankReward"));
		Assert.Equal(GameInfo.m_RankInfoTable.Length, Shown<UIRankRewardUnit>().Count);
		Assert.DoesNotContain(Shown<UIRankRewardUnit>().Single(u => u.m_GradeBG.activeSelf).m_Marks, m => m.activeSelf);
		Run("click LobbyMenu.Close UIRankReward");

		// A list the server refuses (it no longer knows the player) takes the loading panel down too.
		account.login = null;
		Run("click LobbyMenu.Close UIRanking", "click LobbyMenu.Open UIRanking", "wait 1");
		Assert.False(UIManager.Instance.m_Lobby_Ranking.GetComponent<UIRanking>().m_LoagingPanel.activeSelf);
	}

	[Fact]
	public void FriendsGiftAdmitRequestDeleteDenyUpToTheLimit()
	{
		string user = Lobby("friend");
		var account = GameServer.FindAccount(user);
		Assert.Contains("m_LabelFriendCount: 1", Commands.Screen());
		string screen = Run("click LobbyMenu.Open UIFriend", "wait 1");
		Assert.Contains("m_ItemTemplate(Clone)/m_LabelName: Bruce", screen);
		Assert.Contains("m_ItemTemplate(Clone)/m_LabelLevel: 8", screen);

		var row = Shown<UIFriendButtonControl>().Single();
		screen = Run("click UIFriendButtonControl.OnClickGift", "wait 1");
		Assert.Contains("m_Lable: Gift sent.", screen);
		Assert.True(account.gifts.ContainsKey(Bruce));
		Assert.False(row.m_BtnGift.activeSelf);
		Assert.Matches(@"m_LabelTime: 1[12]h \d\dm", screen);

		// A second gift within 12 hours: the list from the server keeps the button hidden, and the server refuses one.
		DateTime sent = account.gifts[Bruce];
		screen = Run("click LobbyMenu.Close UIFriend", "click LobbyMenu.Open UIFriend", "wait 1");
		Assert.False(row.m_BtnGift.activeSelf);
		screen = Run("click UIFriendButtonControl.OnClickGift", "wait 1");
		Assert.Contains("m_LabelMessage: Already done.", screen);
		Assert.Equal(sent, account.gifts[Bruce]);

		screen = Run("set UIFriend.m_ToggleWait true", "wait 1");
		Assert.Contains("m_ItemTemplate(Clone)/m_LabelName: Jackie", screen);
		screen = Run("click UIFriendButtonControl.OnClickRequestAdmit", "wait 1");
		Assert.Contains("m_LabelMessage: Friend added.", screen);
		Assert.Contains("m_LabelFriendCount: 0", screen);
		Assert.Contains(2, account.friends);

		screen = Run("set UIFriend.m_ToggleFind true", "wait 1");
		string stranger = Shown<UIUserInfoPanel>()[0].m_Info.m_NickName;
		Assert.DoesNotContain(stranger, new[] { "Bruce", "Jackie", user });
		screen = Run("click UIFriendButtonControl.OnClickRequest", "wait 1");
		Assert.Contains("m_LabelMessage: Friend request sent.", screen);
		Assert.DoesNotContain(Shown<UIUserInfoPanel>(), p => p.m_Info.m_NickName == stranger);

		screen = Run("set UIFriend.m_ToggleFriend true", "wait 1", "click UIFriendButtonControl#1.OnClickDelete");
		Assert.Contains("m_LabelMessage: Remove this friend?", screen);
		screen = Run("click UI_Popup.OnClickOk", "wait 1");
		Assert.Contains("m_LabelMessage: Friend removed.", screen);
		Assert.Equal(new[] { Bruce }, account.friends);

		// Nineteen more friends and one more request: the list is full.
		var others = Enumerable.Range(0, 20).Select(i => user + "-" + i).ToList();
		foreach (var login in others) PlayerInfo.Instance.Join(login, "", null);
		Assert.True(RunUntil(() => others.All(o => GameServer.FindAccount(o) != null)));
		foreach (var other in others.Select(GameServer.FindAccount))
			if (account.friends.Count < 20) { account.friends.Add(other.id); other.friends.Add(account.id); }
			else account.requests.Add(other.id);
		screen = Run("click LobbyMenu.Close UIFriend", "click LobbyMenu.Open UIFriend", "wait 1", "set UIFriend.m_ToggleWait true", "wait 1");
		Assert.Equal(20, PlayerInfo.Instance.m_FriendInfos.Count);
		screen = Run("click UIFriendButtonControl.OnClickRequestAdmit", "wait 1");
		Assert.Contains("m_LabelMessage: Your friend list is full.", screen);
		Assert.Single(account.requests);
		screen = Run("click UIFriendButtonControl.OnClickRequestDeny", "wait 1");
		Assert.Empty(account.requests);
		Assert.Empty(PlayerInfo.Instance.m_FriendRequestInfos);
		screen = Run("set UIFriend.m_ToggleFind true", "wait 1", "click UIFriendButtonControl.OnClickRequest", "wait 1");
		Assert.Contains("m_LabelMessage: Too many friend requests.", screen);
	}

	[Fact]
	public void UserDetailFromRankingAndFriendRowsAndAFriendPickedOnceIn12Hours()
	{
		string user = Lobby("detail");
		var account = GameServer.FindAccount(user);
		Run("click UIManager.SetStoreType_Survival", "wait 1");
		var top = Ranked()[1];
		string league = UIManager.Instance.m_Lobby_Ranking.GetComponent<UIRanking>().m_LabelLeague.text.Replace(" League", "");
		top.OnClickUserInfo();
		string screen = Run("wait 1");
		var detail = UIManager.PopupUserInfo;
		Assert.True(detail.gameObject.activeSelf);
		Assert.Equal((top.m_LabelName.text, top.m_LabelLevel.text, league), (detail.m_LableName.text, detail.m_LableLevel.text, detail.m_LabelLeague.text));
		Assert.Equal(GameInfo.m_ItemTable[top.m_Info.m_StanceInfo.itemIndex].icon, detail.m_StanceInfo.m_SpriteIcon.spriteName);
		Assert.Equal(top.m_Mystiques[0].m_LableName.text, detail.m_MystiqueInfos[0].m_LableName.text);
		Assert.Equal(top.m_Artifacts[0].m_LableName.text, detail.m_ArtifactInfos[0].m_LableName.text);
		Assert.Contains("m_MystiqueInfos0/m_LableName: " + detail.m_MystiqueInfos[0].m_LableName.text, screen);

		// A player who is gone: an error, and the popup stays as it was.
		detail.gameObject.SetActive(false);
		detail.ShowInfo(987654);
		screen = Run("wait 1");
		Assert.Contains("m_LabelMessage: No such player.", screen);
		Assert.False(detail.gameObject.activeSelf);

		// The survival store's friend picker: Bruce's detail, then Bruce fights along.
		screen = Run("click UI_Popup.OnClickOk", "click UIFriendSelectBtnControl.OnClickUserInfo", "wait 1");
		Assert.Contains("m_LableName: Bruce\n  label m_LableLevel: 8", screen);
		Run("set UIFriendSelectBtnControl.m_ToggleSelect true", "click UIFriendSelect.UI_GameStart3", "wait 3");
		Assert.Equal("Bruce", PlayerInfo.Instance.m_PlayFriend.m_NickName);
		Assert.True(account.plays.ContainsKey(Bruce));
		Assert.True(GameManager.Instance.m_IsGameStart);

		// Next time (a new launch) Bruce cannot be picked for 12 hours.
		Launch(user);
		screen = Run("click UIManager.SetStoreType_Survival", "wait 1");
		var pick = Shown<UIFriendSelectBtnControl>().Single();
		Assert.True(pick.m_AleadyUsed.activeSelf && !pick.m_ToggleSelect.gameObject.activeSelf);
		Assert.Matches(@"m_LabelTime: 1[12]h \d\dm", screen);
	}
}
