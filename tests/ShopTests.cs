using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameRun;

// The shop jobs through the example's scenes: stances, mystiques, artifacts, enchanting and the cash shop, as a
// returning player (past the tutorial) taps them in the lobby, with the server stand-in answering.
public class ShopTests : IDisposable
{
	static PlayerInfo Me => PlayerInfo.Instance;

	public void Dispose() => GameServer.Rng = new System.Random();

	static void Until(Func<bool> done, float seconds = 30f) => Assert.True(RunUntil(done, seconds), "not within " + seconds + " s");

	// The first launch joins; the server's account then gets the test's state, and a second launch signs in with it.
	static GameServer.Account Lobby(Action<GameServer.Account> give)
	{
		string user = "shop-" + Guid.NewGuid().ToString("N").Substring(0, 8);
		Launch(user);
		Until(() => Me.m_bIsLogined);
		var a = GameServer.FindAccount(user);
		a.tutorial = 4;
		a.tutorialFlags = 63;
		give(a);
		Launch(user);
		Until(() => Me.m_bIsLogined && UIManager.Instance != null && UIManager.Instance.m_SceneLoad);
		Host.Run(1f);
		return a;
	}

	// Typed lines, each of which must run without an error.
	static void Do(params string[] lines)
	{
		foreach (var line in lines) Assert.Equal("", Commands.Run(line));
	}

	// Lines the screen shows.
	static void Sees(params string[] lines)
	{
		string screen = Commands.Screen();
		foreach (var line in lines) Assert.Contains(line, screen);
	}

	static T[] Active<T>() where T : Component =>
		Host.Objects.Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<T>()).ToArray();

	static void StartSurvival()
	{
		Do("click UIManager.SetStoreType_Survival", "click UIFriendSelect.UI_GameStart3");
		Until(() => GameManager.Instance.m_IsGameStart);
	}

	[Fact]
	public void StanceIsBoughtEquippedEnchantedToTheFullLevelAndTheHeroFightsInIt()
	{
		var a = Lobby(x => { x.money = 15000; x.cash = 40; });
		Do("click LobbyMenu.Open UI_FistStore");
		// Drunken Fist opens at level 3: before that it costs its limit price in gold.
		Sees("scrollViewTempGo(Clone)/m_LabelName: Drunken Fist", "lockLabel: Level 3 needed", "priceLabel: 30");
		Do("click UIStance#1.BuyStance");
		Sees("m_LabelMessage: Buy Drunken Fist for 30 gold?");
		Do("click UI_Popup.OnClickOk");
		Sees("m_LabelMessage: You learned Drunken Fist!", "m_CashLabel: 10");
		Assert.Equal(10, a.cash);

		Do("click UI_Popup.OnClickOk", "click UIStance#1.EquipStance");
		Sees("m_LabelMessage: Drunken Fist selected.", "m_StanceSlot/m_LableName: Drunken Fist");
		var cards = Active<UIStance>();
		Assert.Equal(("Select", "Selected"), (cards[0].equipLabel.text, cards[1].equipLabel.text));

		Do("click UI_Popup.OnClickOk", "click UIStance#1.OpenStanceInfo");
		Sees("m_LabelHP: 5", "m_LabelNextHP: 6", "m_LabelEnchantPrice: 600");
		foreach (int price in new[] { 600, 1100, 1600, 2100, 2600, 3100, 3600 })
		{
			Do("click UIItemInfo.OnClickEnchant");
			Sees($"m_LabelMessage: Enchant for {price} silver?");
			Do("click UI_Popup.OnClickOk");
			Sees("m_LabelMessage: Drunken Fist enchanted!");
		}
		// Level 8 is the full level: no more enchanting, the card shows its max mark.
		Sees("m_LabelHP: 12", "m_MoneyLabel: 300");
		Assert.Equal(8, a.items.Find(i => i.itemOriginalID == "2").level);
		Assert.False(UIManager.PopupItemInfo.m_BtnEnchantFist.activeSelf);
		Assert.True(UIManager.PopupItemInfo.m_BtnComplete.activeSelf);
		Assert.True(cards[1].fistEnchantMaxButtonGo.activeSelf);

		// Crane Fist costs 50 gold, more than the 10 left: the cash shop opens instead.
		Do("click UI_Popup.OnClickOk", "click UIStance#2.BuyStance", "click UI_Popup.OnClickOk");
		Sees("m_Lable: Not enough gold.", "m_LabelName: Gold 100");
		Assert.False(Me.IsBoughtStance("3"));

		StartSurvival();
		Assert.Equal(Character.eStyle.Drunken, GameManager.Instance.m_Hero.AttackStyle);
	}

	[Fact]
	public void MystiqueIsBoughtAndEquippedItsSlotsOpenAndItsSkillIsInPlay()
	{
		var a = Lobby(x => { x.money = 600; x.cash = 90; });
		Do("click UIManager.UISet_MystiqueStore", "click UI_SkillStore.OpenInventory_Change1");
		var rows = Active<UISlotMystique>();
		Assert.Equal(("Healing Breath", "500", "Main_Top_Icon_01"), (rows[0].m_LableName.text, rows[0].m_LabelPrice.text, rows[0].m_SpritePrice.spriteName));
		// Weapon Rain opens at level 2: before that it is locked and costs gold.
		Assert.Equal(("Level 2", "20", "Main_Top_Icon_02"), (rows[1].m_LableLockLevel.text, rows[1].m_LabelPrice.text, rows[1].m_SpritePrice.spriteName));
		Assert.True(rows[1].m_LockObj.activeSelf);

		Do("click UISlotMystique#0.OnClickBuy");
		Sees("m_LabelMessage: Buy this?");
		Do("click UI_Popup.OnClickOk");
		Sees("m_PlayerBookCountLable: 1/3");
		Assert.Equal(100, a.money);
		Assert.True(rows[0].m_BtnEquip.activeSelf);

		Do("click UISlotMystique#0.OnClickEquip");
		Sees("m_LabelMessage: Equipped.", "m_Slots0/m_LableName: Healing Breath", "m_MystiqueSlots0/m_LableName: Healing Breath");
		Assert.Contains(SkillManager.Instance.m_SkillList, s => s.Action == "Heal");
		// The same one again, into slot 2.
		Do("click UI_Popup.OnClickOk", "click UI_SkillStore.OpenInventory_Change2", "click UISlotMystique#0.OnClickEquip");
		Sees("m_LabelMessage: Already equipped.");

		// Slot 2 opens at level 3 and slot 3 once every stage is cleared; before that each costs gold.
		Do("click UI_Popup.OnClickOk", "click LobbyMenu.Close UIInventoryMystique", "click UI_SkillStore.OpenSlot1");
		Sees("m_LabelMessage: 20 gold to open this slot?");
		Do("click UI_Popup.OnClickOk");
		Sees("m_LabelMessage: Slot opened.");
		Do("click UI_Popup.OnClickOk", "click UI_SkillStore.OpenSlot2");
		Sees("m_LabelMessage: 50 gold to open this slot?");
		Do("click UI_Popup.OnClickOk");
		Sees("m_LabelMessage: Slot opened.");
		Assert.Equal((3, 20), (a.mystiqueSlot, a.cash));
		var slots = UI_SkillStore.Instance.m_Slots;
		Assert.True(slots[1].m_BtnOpenInven.activeSelf && slots[2].m_BtnOpenInven.activeSelf && !slots[2].m_BtnBuy.activeSelf);

		Do("click UI_Popup.OnClickOk", "click LobbyMenu.Close UI_SkillStore");
		StartSurvival();
		Assert.Equal("Healing Breath", UIInGame_SlotManager.Instance.m_MystiqueSlots[0].m_LableName.text);
		Assert.Contains(SkillManager.Instance.m_SkillList, s => s.Action == "Heal");
	}

	[Fact]
	public void ArtifactsAreDrawnEquippedOneHatOnlySoldAndTheBagAndSlotsGrow()
	{
		GameServer.Rng = new System.Random(56);   // draws: Straw Hat, Lucky Coin, Straw Hat
		var a = Lobby(x => { x.money = 2000; x.cash = 60; x.lotteryCoupon = 1; x.artifactInvenMax = 3; x.artifactSlot = 2; x.items.RemoveAll(i => i.itemOriginalID == "200"); });   // no start artifact
		Do("click UIManager.UISet_ArtifactStore", "click UI_SkillStore.OpenItemBuy");
		Sees("m_NormalItemPrice: 1", "m_RareItemPrice: 30");   // the coupon goes before silver
		Do("click UI_ShopItem_Buy.NomalBuyItem");
		Sees("m_LabelMessage: Draw a random artifact?");
		Do("click UI_Popup.OnClickOk", "wait 4");
		Sees("m_ItemName: Straw Hat");
		var result = Active<UI_ShopItem_BuyResult>().Single();
		Assert.True(result.m_Coupon_Draw.activeSelf && !result.m_Money_Draw.activeSelf);
		Assert.Equal((0, 2000), (a.lotteryCoupon, a.money));

		// A draw the server refuses (the silver went elsewhere): its error, and the box effect ends.
		a.money = 0;
		Do("click LobbyMenu.Close UI_ShopItem_BuyResult", "click UI_ShopItem_Buy.NomalBuyItem", "click UI_Popup.OnClickOk", "wait 4");
		Sees("m_LabelMessage: Not enough silver.");
		Assert.False(Active<UI_ShopItem_Buy>().Single().m_ResultEffect.activeSelf);
		a.money = 2000;
		Do("click UI_Popup.OnClickOk", "click UI_ShopItem_Buy.NomalBuyItem", "click UI_Popup.OnClickOk", "wait 4");
		Sees("m_ItemName: Lucky Coin", "m_ReBuyPrice: 800", "m_ReBuyPrice_Default: 1000");
		Assert.True(result.m_Money_Draw.activeSelf);
		Do("click UI_ShopItem_BuyResult.RetryBuy", "click UI_Popup.OnClickOk", "wait 4");
		Sees("m_ItemName: Straw Hat");
		Assert.Equal(200, a.money);   // 1000, then 800 for the repeat
		Do("click UI_ShopItem_BuyResult.OpenInfo");
		Sees("m_LabelDesc: A hat that helps you dodge.");
		// Three places, three artifacts.
		Do("click LobbyMenu.Close UI_ShopItem_BuyResult", "click UI_ShopItem_Buy.NomalBuyItem");
		Sees("m_LabelMessage: Your artifact bag is full.");

		Do("click UI_Popup.OnClickOk", "click UI_SkillStore.CloseItemBuy", "click UI_SkillStore.OpenInventory_Change1",
			"click UI_ShopItem_SelectAritifact#0.Open_Control_Panel", "click UIItemInfo.OnClickEquip");
		Sees("m_LabelMessage: Equipped.", "m_Slots0/m_LableName: Straw Hat");
		Assert.Contains(SkillManager.Instance.m_SkillList, s => s.Info.target == "Dodge");
		Do("click UI_Popup.OnClickOk", "click UI_SkillStore.OpenInventory_Change2", "click UI_ShopItem_SelectAritifact#2.Open_Control_Panel",
			"click UIItemInfo.OnClickEquip");
		Sees("m_LabelMessage: A hat is already equipped.");

		Do("click UI_Popup.OnClickOk", "click UI_ShopItem_SelectAritifact#1.Open_Control_Panel", "click UIItemInfo.OnClickSell");
		Sees("m_LabelMessage: Sell for 200 silver?");
		Do("click UI_Popup.OnClickOk");
		Sees("m_Lable: Sold.", "m_PlayerBookCountLable: 2/3");
		Assert.Equal(400, a.money);
		// Two artifacts, an empty place, then the locked one that buys a place more.
		Do("click UI_ShopItem_SelectAritifact#3.Open_Control_Panel");
		Sees("m_LabelMessage: Buy this?");
		Do("click UI_Popup.OnClickOk");
		Sees("m_PlayerBookCountLable: 2/4");
		Assert.Equal(4, a.artifactInvenMax);

		// Slot 3 has a cash limit: always gold.
		Do("click LobbyMenu.Close UIInventoryArtifact", "click UI_SkillStore.OpenSlot2");
		Sees("m_LabelMessage: 50 gold to open this slot?");
		Do("click UI_Popup.OnClickOk");
		Sees("m_LabelMessage: Slot opened.");
		Assert.Equal((3, 10), (a.artifactSlot, a.cash));

		// The book lists every artifact: the sold coin is no longer owned, the hat is.
		Do("click UI_Popup.OnClickOk", "click UI_SkillStore.OpenBookObj", "click UI_ShopItem_SelectAritifact#0.OpenInfoPanel");
		Sees("m_LableName: Black Belt", "m_LableName: Crown", "m_Slot/m_LableName: Lucky Coin", "m_LabelEquip: Not owned");
		Assert.True(Active<UI_ShopItem_SelectAritifact>()[3].bEquipIcon);
	}

	[Fact]
	public void EnchantingSucceedsByTheTablesRateForSilverAndAlwaysForGold()
	{
		GameServer.Rng = new System.Random(10);   // the first roll (95) misses the 93 % of a grade C mystique at level 1
		var a = Lobby(x => { x.money = 1000; x.cash = 5; });
		Do("click UIManager.UISet_MystiqueStore", "click UI_SkillStore.OpenInventory_Change1", "click UISlotMystique#0.OnClickBuy",
			"click UI_Popup.OnClickOk", "click UI_SkillStore.OnClickEnchant", "click UISlotMystique#0.OnClickEnchant");
		var panel = Active<UI_ShopItem_Enchant>().Single();
		Sees("m_NormalEnchantLable: 500", "m_CashEnchantLable: 3", "m_NextSkillInfo: Turns : 6, Heals you when ready.");

		Do("click UI_ShopItem_Enchant.MoneyEnchant");
		Sees("m_LabelMessage: Enchant for 500 silver?");
		Do("click UI_Popup.OnClickOk", "wait 0.6");
		Assert.True(panel.m_EnchantFail.activeSelf);
		Assert.Equal((1, 0), (Me.m_Items.Find(i => i.itemIndex == "100").level, a.money));

		// An enchant the server refuses (the gold went elsewhere): its error, and the screen is free again.
		a.cash = 0;
		Do("wait 1", "click UI_ShopItem_Enchant.CashEnchant", "click UI_Popup.OnClickOk", "wait 0.6");
		Sees("m_LabelMessage: Not enough gold.");
		Assert.True(panel.m_ExitButton.enabled);
		a.cash = 5;
		Do("click UI_Popup.OnClickOk");

		Do("wait 1", "click UI_ShopItem_Enchant.CashEnchant");
		Sees("m_LabelMessage: Enchant for 3 gold?");
		Do("click UI_Popup.OnClickOk", "wait 0.6");
		Assert.True(panel.m_EnchantSuccess.activeSelf);
		Sees("m_Slot/m_LabelEnchant: +1", "m_NormalEnchantLable: 1000", "m_CashEnchantLable: 6", "m_NextSkillInfo: Turns : 5, Heals you when ready.");
		Assert.Equal((2, 2), (a.items.Find(i => i.itemOriginalID == "100").level, a.cash));
		Assert.Equal("+1", Active<UISlotMystique>()[0].m_LabelEnchant.text);

		// 6 gold for the next one, 2 left: the cash shop opens instead.
		Do("wait 1", "click UI_ShopItem_Enchant.CashEnchant");
		Sees("m_Lable: Not enough gold.", "m_LabelName: Gold 100");
		Assert.Equal(2, a.cash);
	}

	[Fact]
	public void CashShopSellsSilverNoodlesAndPackagesForGoldAndGrantsRealMoneyGoldOnlyWhenPaid()
	{
		var a = Lobby(x => { x.money = 0; x.cash = 60; });
		Do("click UIManager.OpenCashShop_Money");
		Sees("m_LabelName: Silver 10000", "m_LabelPrice: 20");
		Do("click UICashShopUnit#0.OnClick");
		Sees("m_LabelMessage: Buy this?");
		Do("click UI_Popup.OnClickOk");
		Sees("m_LabelMessage: Purchase complete.", "m_MoneyLabel: 10000", "m_CashLabel: 40");

		int stamina = a.stamina;
		Do("click UI_Popup.OnClickOk", "click UIManager.OpenCashShop_Noodles", "click UICashShopUnit#0.OnClick", "click UI_Popup.OnClickOk");
		Sees("m_LabelMessage: Purchase complete.");
		Assert.Equal((stamina + 5, 30), (a.stamina, a.cash));

		// Gold for real money goes to the store, whose answer (unpaid) grants nothing.
		Do("click UI_Popup.OnClickOk", "click UIManager.OpenCashShop_Cash");
		Sees("m_LabelName: Gold 100", "m_LabelPrice: Buy");
		Do("click UICashShopUnit#0.OnClick");
		Assert.Equal("cash_100", Billing.Requests.Last());
		Assert.Equal((30, 30), (a.cash, Me.m_Cash));

		Do("click UIManager.OpenCashShop_Package", "click UICashShopUnit#0.OnClick");
		Sees("m_LabelName: Starter Package", "m_LabelItem0: 5000 silver", "m_LabelDesc: Buy Starter Package?", "m_LabelPrice: 50");
		Do("click UICashPackagePopup.OnClickBuy");
		Sees("m_Lable: Not enough gold.", "m_LabelName: Gold 100");

		// Paid (as only a test may set it), the gold comes; then the package can be bought.
		Billing.SetNextAnswerPaid();
		Do("click UICashShopUnit#0.OnClick");
		Assert.Equal((130, 130), (a.cash, Me.m_Cash));
		Do("click UIManager.OpenCashShop_Package", "click UICashShopUnit#0.OnClick", "click UICashPackagePopup.OnClickBuy");
		Sees("m_LabelMessage: Purchase complete.", "m_MoneyLabel: 15000", "m_CashLabel: 80");
	}
}
