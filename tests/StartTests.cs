using System;
using UnityEngine;
using Xunit;
using static GameRun;

// The start: the example's scenes from launch to the lobby (signed in) or into survival (guest).
public class StartTests
{
	[Fact]
	public void SignedInUserReachesTheLobbyWithTheServersState()
	{
		string user = "start-" + Guid.NewGuid().ToString("N").Substring(0, 8);
		Launch(user);
		Assert.True(RunUntil(() => Application.loadedLevelName == "GameScene01_test1" && PlayerInfo.Instance.m_bIsLogined));
		Host.Run(3f);
		var account = GameServer.FindAccount(user);
		Assert.NotNull(account);
		Assert.Equal(account.money, PlayerInfo.Instance.m_Money);
		var lobby = UIMainLobbyBG.Instance;
		Assert.Equal(account.level.ToString(), lobby.m_LevelLabel.text);
		Assert.Equal(account.money.ToString(), lobby.m_MoneyLabel.text);
		Assert.Equal(account.cash.ToString(), lobby.m_CashLabel.text);
		Assert.Equal(user, PlayerInfo.Instance.m_Nickname);
	}

	[Fact]
	public void GuestGoesStraightIntoSurvivalOffline()
	{
		Launch(null);
		Assert.Equal("", Commands.Run("click UILogin.GuestLogin"));
		Assert.True(RunUntil(() => GameManager.Instance != null && GameManager.Instance.m_IsGameStart));
		Assert.True(HttpNetwork.offlineMode);
		Assert.Equal(UIManager.eStoreType.Survival, UIManager.Instance.m_StoreType);
	}
}
