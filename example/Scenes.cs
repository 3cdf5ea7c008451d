// The scenes: for each scene name the code loads, the root behaviours it holds, and the inspector references
// filled the way a scene holds them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	public const string Boot = "Boot";

	// Scene → root objects in creation order, which is also their Awake and Start order (the script execution
	// order: GameManager and UIAtlasManager set Instance in Start before UIManager.Start reads them). "A+B" = one
	// object named A carrying A and B; "N=A+B" names it N; "/M=C" adds a child. Components that the build lacks are left out.
	static readonly Dictionary<string, string[]> s_Roots = new()
	{
		// The Character pool outlives scene loads (CharacterPool keeps its instances in a static queue).
		[Boot] = ["CheckOS", "Character=SpawnPool"],
		["Prev"] = ["ToSplash"],
		["SplashScene01"] = ["ServerManager", "UILogin", "LocalizeInitializer", "BGMManager"],
		["GameScene01_test1"] = ["GameManager", "UIAtlasManager", "UIManager", "TutorialUICustom", "UIMainLobbyBG", "UI_OPMainLobby_Character/01_Anchor_Center=",
			"SkillManager", "RewardManager", "SoundManager", "PresentManager", "StoreItemManager", "UI_Mission_Notice",
			"UI_MailCheck", "LobbyMenu", "Weapon=SpawnPool", "Effect=SpawnPool", "UI Root=UIRoot",
			"UI Camera=Camera+UICamera", "HUDRoot"],
		// The fight and its UI: their Update reads the hero and the stream, which live here.
		["GameScene01_test2"] = ["Hero+BoxCollider+Rigidbody", "StreamManager", "EffectManager", "BackgroundManager", "BonusManager",
			"BossManager", "BrawlController", "SpecialAttackManager", "TimeScaleManager", "DropObjManager", "FeverManager", "AutoPlayer",
			"UIInGame_SlotManager", "UIEffect", "UIFlyIn", "UIGuide", "UIUnitController", "UIFatality", "UITheOne", "UIGuide_Smash",
			"UITempGuide", "UIScore",
			"Main Camera=Camera+FollowPlayer+RetroFilmEffect+StormEffect+WaveScaleEffect+CopyRenderTarget"],
	};

	// "Type.field" → what the object in that field carries: "A+B" components, "/C" on a child; "prefab:" keeps it
	// outside the scene (Instantiate makes the live copies).
	static readonly Dictionary<string, string> s_Fields = new()
	{
		["GameManager.m_WeaponObject"] = "prefab:Weapon", ["GameManager.m_HatObject"] = "prefab:Hat",
		["StreamManager.m_EnemyPrefab"] = "prefab:Enemy", ["StreamManager.m_BallObject"] = "prefab:Ball",
		["UIManager.m_EnemyPanelPrefab"] = "prefab:UIEnemyPanel", ["UIGuide.m_WeaponIconPrefab"] = "prefab:UISprite",
		["UIEffect.m_HUDTextPrefab"] = "prefab:/HUDText", ["UI_FistStore.scrollViewTempGo"] = "prefab:UIStance",
		["EffectManager.m_CoinObject"] = "prefab:Coin/SpriteRenderer",
		["UICashShop.m_Template"] = "UICashShopUnit", ["UI_Mail.m_MessageItem"] = "UI_MessageInfo", ["UI_MessageInfo.m_SkillItem"] = "UISlot",
		["UI_MessageInfo.m_UI_Mail"] = "UI_Mail", ["UI_Mission.m_Item"] = "UI_MissionInfo", ["UI_InGame_Pause.m_BoosterItem"] = "UISprite",
		["UIFriend.m_ItemTemplate"] = "UIUserInfoPanel+UIFriendButtonControl", ["UIFriendSelect.m_ItemTemplate"] = "UIUserInfoPanel+UIFriendSelectBtnControl",
		["UIPanel_ResultControl.m_Selecttreasure"] = "UIPanel_RewardBox", ["UIPanel_ResultControl.m_FailStage"] = "UIPanel_Result",
		["UIPanel_ResultControl.m_ClearLevelReward"] = "UIPanel_Reward_ClearLevel", ["UI_SkillStore.m_UIBookList"] = "UI_ShopItem_BookList",
		["UI_SkillStore.m_UIInventoryMystique"] = "UIInventoryMystique", ["UI_SkillStore.m_UIInventoryArtifact"] = "UIInventoryArtifact",
		["UI_SkillStore.m_UIItemBuy"] = "UI_ShopItem_Buy", ["UI_ShopItem_Buy.m_UIItemBookList"] = "UI_ShopItem_BookList",
		["UI_ShopItem_BookList.m_Info_Panel"] = "UI_ShopItem_BookInfo", ["UI_ShopItem_Enchant.m_EnchantWait"] = "UI_ShopItem_EnchantWait+AnimationEnd",
		["UI_ShopItem_Enchant.m_EnchantSuccess"] = "AnimationEnd", ["UI_ShopItem_Enchant.m_EnchantFail"] = "AnimationEnd",
		["UI_ShopItem_Buy.m_Normaleffect"] = "Animation", ["UI_ShopItem_Buy.m_RareEffect"] = "Animation",
		["UIInventoryArtifact.m_ItemTemplate"] = "UISlot", ["UI_ShopItem_BookList.m_ItemTemplate"] = "UISlot",
		["UI_FistStore.scrollUIGird"] = "UIGrid", ["UI_Mail.m_MessageItem_Panel"] = "UIGrid", ["UIRankReward.m_Grid"] = "UIGrid/UIRankRewardUnit",
		["UIManager.m_PopupRevival"] = "UI_Popup+UIRevival_Time", ["UIManager.m_UIResult"] = "/UIPanel_ResultControl",
		["UIManager.m_Lobby_BG"] = "UIMainLobbyBG", ["UIManager.m_Lobby"] = "UI_OPMainLobby_Character",
		["UIManager.m_Complete"] = "UI_Complete", ["UIManager.m_bannerAd"] = "BannerAd",
		["UIManager.m_Lobby_WorldMap"] = "UIWorldMap", ["UIManager.m_Lobby_GameStore"] = "UI_StageInfo+UIFriendSelect/UIRanking",
		["UIManager.m_InGameUI"] = "UIHUD", ["UIManager.m_UISkillStore"] = "UI_SkillStore", ["UIManager.m_SkillStore"] = "/01_Anchor_Center=",
		["UIManager.m_Levelup_Popup"] = "UI_LevelUp",
		["UIMainLobbyBG.m_LevelUP_Panel"] = "UI_LevelUp",
		["UIPanel_Result.m_ClearAni"] = "Animation", ["UIPanel_Result.m_ClearTitle"] = "Animation", ["UIPanel_Result.m_FailTitle"] = "Animation",
		["UIHUD.m_Time"] = "UILabel+TweenScale", ["UIEffect.m_ComboEffect"] = "Animation", ["UIEffect.m_UIThrill"] = "Animation+SpriteRenderer",
		["UIEffect.m_Effect_Splat"] = "Animation+SpriteRenderer/SpriteRenderer", ["UIGuide.m_Heal"] = "SpriteRenderer+Animation",
		["UIGuide_Smash.m_LabelAni"] = "/Animation", ["UI_MissionInfo.m_MissionButtion_Icon"] = "UIButton", ["UISlotMystique.m_BtnEquip"] = "UIButton", ["UIInput.label"] = "UILabel",
		// set by the code at run time
		["UIStance.m_FistStoreUI"] = "null", ["UI_ShopItem_SelectAritifact.m_UI_ShopItem_BookInfo"] = "null",
		["Hero.temp_AssaultTaget"] = "null", ["TutorialUICustom.m_Tutorial_TempBtn"] = "null", ["UIManager.m_InGame_HUD"] = "null",
	};

	// Inspector values of the stand-ins' components: "Object.property" → value (on the root object of that name).
	static readonly Dictionary<string, object> s_Values = new() { ["Character.dontDestroyOnLoad"] = true };

	// Components that go on the same object as the one named.
	static readonly Dictionary<string, string> s_With = new()
	{
		["SoundManager"] = "AudioSource", ["PlayRandomSound"] = "AudioSource", ["JokerEffect"] = "UISprite", ["HUDFPS"] = "GUIText",
		["Ghost"] = "SpriteRenderer", ["GhostAura"] = "SpriteRenderer", ["SpriteAnimator"] = "Animation+SpriteRenderer",
		["Coin"] = "Animation", ["UI_Stage_Button"] = "UIButton",
		["UIFriendSelectBtnControl"] = "UIUserInfoPanel", ["Weapon"] = "Rigidbody2D+SpriteRenderer", ["Hat"] = "Rigidbody2D+SpriteRenderer",
		["Enemy"] = "SpriteRenderer+Animation+BoxCollider", ["Ball"] = "SpriteRenderer", ["UIEnemyPanel"] = "UISprite",
	};

	// Array lengths where the code indexes past the default (4 objects, 16 placeholders).
	static readonly Dictionary<string, int> s_Sizes = new()
	{
		["TutorialUICustom.m_Tutorial_InGame_Obj"] = 5, ["TutorialUICustom.m_Tutorial_Effect"] = 14, ["UIMainLobbyBG.m_StaminasSprite"] = 5,
		["UIWorldMap.m_StageButtons"] = 10, ["UI_SkillStore.m_Slots"] = 3, ["UI_StageInfo.m_ClearLevel"] = 3, ["UIPanel_Reward_ClearLevel.LevelSlot"] = 3,
		["UIPanel_Reward_ClearLevel.LevelSlot_Icon"] = 3, ["UIPanel_Reward_ClearLevel.LevelSlot_IconFrame"] = 3, ["UIPanel_Reward_ClearLevel.LevelSlot_Amount"] = 3,
		["UIRankRewardUnit.m_SpriteIcons"] = 6, ["UIRankRewardUnit.m_LabelValues"] = 6, ["UIRankRewardUnit.m_Marks"] = 6, ["UIAttendCheck.m_Slots"] = 7,
		["UI_OPMainLobby_Character.m_MystiqueSlots"] = 3, ["UI_OPMainLobby_Character.m_ArtifactSlots"] = 3, ["UIUserDetailInfo.m_MystiqueInfos"] = 3,
		["UIUserDetailInfo.m_ArtifactInfos"] = 3, ["UIUserInfoPanel.m_Mystiques"] = 3, ["UIUserInfoPanel.m_Artifacts"] = 3,
	};

	// Game behaviours and grids (also held as GameObject) that sit shown inside their panel; the other ones held
	// in fields are panels and popups, hidden until opened.
	static readonly HashSet<string> s_Parts = ["UISlot", "UIUserInfoPanel", "UIStartSlotInfo", "TutorialTextAnimation", "UIGrid", "UIHUD_RankScore"];

	// "Type.field" → the empty objects between the owner and the field's object (the code reaches up to them).
	static readonly Dictionary<string, string> s_Under = new() { ["UIHUD.m_FeverBar"] = "FeverGauge/FeverFrame" };

	// Art that the code picks by name: the placeholders of that array carry these names.
	static readonly Dictionary<string, string> s_Names = new() { ["BGMManager.m_bgms"] = "title title.old select bonus1 boss sepia music1 music2 music4 music5 music6 music7 music8" };

	// "Type.field" of a panel → its close button (see CloseButton), which also calls that handler of the field's owner ("" = none).
	static readonly Dictionary<string, string> s_Close = new()
	{
		["UI_Popup.m_BtnCancel"] = "OnClickCancel", ["UIMainLobbyBG.m_PanelNotice"] = "OnclickHideNotice", ["UIManager.m_AttendCheck"] = "",
		["UIMainLobbyBG.m_LevelUP_Panel"] = "", ["LobbyMenu.m_Option"] = "", ["LobbyMenu.m_NickName"] = "",
	};

	// "Type.field" → the owner's field whose object holds it: a label inside its panel.
	static readonly Dictionary<string, string> s_In = new()
	{
		["UIMainLobbyBG.m_LabelNotice"] = "m_PanelNotice", ["UIFriendButtonControl.m_LabelTime"] = "m_AleadyUsed",
		["UIFriendSelectBtnControl.m_LabelTime"] = "m_AleadyUsed",
		["UISlot.m_LableLockLevel"] = "m_LockObj", ["UISlotEquip.m_LabelPrice"] = "m_BtnBuy", ["UISlotEquip.m_SpritePrice"] = "m_BtnBuy",
		["UIStance.lockLabel"] = "lockGo", ["UICashShopUnit.m_LabelEvent"] = "m_Event", ["TutorialUICustom.m_Tutorial_Label"] = "m_Tutorial_Char",
		["UIStance.priceLabel"] = "buyButtonGo", ["UIStance.moneyIconSprite"] = "buyButtonGo", ["UIItemInfo.m_SpriteFistIcon"] = "m_FistInfos",
		["UIItemInfo.m_SpriteFistSimbol"] = "m_FistInfos", ["UIItemInfo.m_LabelHP"] = "m_FistInfos", ["UIItemInfo.m_LabelNextHP"] = "m_FistInfos",
		["UIItemInfo.m_LabelDef"] = "m_FistInfos", ["UIItemInfo.m_LabelNextDef"] = "m_FistInfos", ["UIHUD_RankScore.m_RankNum"] = "m_Rank_Show",
		["UIHUD_RankScore.m_RankScore"] = "m_Rank_Show", ["UIHUD_RankScore.m_RankPlayerName"] = "m_Rank_Show",
		["UIHUD_RankScore.m_StageScore"] = "m_Stage_Show", ["UIHUD.m_Time"] = "m_timeUI", ["UIItemInfo.m_SpriteFrame"] = "m_SkillInfos",
		["UIItemInfo.m_SpriteGrade"] = "m_SkillInfos", ["UIItemInfo.m_SpriteIcon"] = "m_SkillInfos", ["UIItemInfo.m_LabelGrade"] = "m_SkillInfos",
		["UIItemInfo.m_LabelActiveCount"] = "m_SkillInfos", ["UIItemInfo.m_LabelEffectDesc"] = "m_SkillInfos",
		["UIItemInfo.m_LabelUnionEffect"] = "m_FistUnionEffect", ["UIItemInfo.m_LabelEnchantPrice"] = "m_BtnEnchantFist",
		["UIEffect.m_Victory_F"] = "m_Victory", ["UIEffect.m_Victory_B"] = "m_Victory", ["UI_Popup.m_LabelPrice"] = "m_PriceObj",
		["UIStance.equipLabel"] = "equipButtonGo", ["UIStance.selectBgSprite"] = "equipButtonGo", ["UIStartSlotInfo.m_IconSprite"] = "m_Item",
		["UIStartSlotInfo.m_FrameSprite"] = "m_Item", ["UIStartSlotInfo.m_FrameBGSprite"] = "m_Item", ["UIStartSlotInfo.m_LableName"] = "m_Item",
		["UIStartSlotInfo.m_NoItemIcon"] = "m_NoItem", ["UIStartSlotInfo.m_NoItemCount"] = "m_NoItem", ["UI_MessageInfo.m_Message_Icon"] = "m_EtcItem",
		["UI_MessageInfo.m_Message_IconAmount"] = "m_EtcItem", ["UIPanel_Result.m_BoxExp_Label"] = "m_BoxExp", ["UIPanel_Result.m_LevelExp_Label"] = "m_LevelExp",
	};

	// "Type.field" → the owner's (earlier) field whose object it is ("field/Type": its child carrying Type): one object
	// held under two names.
	static readonly Dictionary<string, string> s_Same = new()
	{
		["UIManager.m_ItemInfoPopup"] = "m_ItemPopup", ["UIManager.m_Lobby_Ranking"] = "m_Lobby_GameStore/UIRanking",
	};

	// Tab toggles: "Type.field" → the owner's handler that the toggle's onChange calls ("*": the tab that starts
	// checked); an owner's tabs are one radio group (a row template's toggle: one group over the cloned rows).
	static readonly Dictionary<string, string> s_Tabs = new()
	{
		["UI_Mission.m_MissionToggle"] = "*SetMissionList", ["UI_Mission.m_ToggleAchieve"] = "SetAchieveList", ["UIFriend.m_ToggleFriend"] = "*SetUIStateFriend",
		["UIFriend.m_ToggleWait"] = "SetUIStateWaitRequest", ["UIFriend.m_ToggleFind"] = "SetUIStateStranger",
		["UIFriendSelectBtnControl.m_ToggleSelect"] = "OnToogleSelect",
	};

	static readonly Assembly Game = typeof(GameManager).Assembly;
	static Dictionary<string, Type> s_Types;

	/// <summary>A component type by its short name, from the game, the stand-ins or the example.</summary>
	public static Type TypeOf(string name)
	{
		s_Types ??= new[] { Game, typeof(GameObject).Assembly, typeof(Scenes).Assembly }.SelectMany(a => a.GetTypes())
			.Where(t => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsNested).GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First());
		return s_Types.GetValueOrDefault(name);
	}

	/// <summary>Registers every scene with the host.</summary>
	public static void Register()
	{
		foreach (var kv in s_Roots) { var roots = kv.Value; Host.RegisterScene(kv.Key, () => Build(roots)); }
	}

	static readonly HashSet<string> s_RootTypes = s_Roots.Values.SelectMany(r => r).SelectMany(TypesIn).ToHashSet();
	// The component names of an object spec.
	static string[] TypesIn(string spec) => spec.Split('/')[0].Split('=').Last().Split('+', StringSplitOptions.RemoveEmptyEntries);

	static void Build(string[] roots)
	{
		var made = roots.Where(r => TypesIn(r).Any(n => TypeOf(n) != null))
			.Select(r => Make(r.Split('+', '/')[0], r, null, false, true, 0, false)).ToList();
		foreach (var go in made) foreach (var c in go.GetComponents<Component>()) Wire(c, false, 0);
		foreach (var go in made) foreach (var c in go.GetComponents<Component>()) foreach (var (key, value) in s_Values)
			if (key.StartsWith(go.name + ".")) c.GetType().GetProperty(key.Split('.')[1])?.SetValue(c, value);
		foreach (var go in made) if (go.name == "Main Camera") go.tag = "MainCamera";
	}

	// An object carrying the components of spec ("N=A+B/M=C": N carries A and B, its child M carries C; names
	// default to the first component's or the field's), under parent (none for roots and prefabs).
	static GameObject Make(string name, string spec, Transform parent, bool asset, bool active, int depth, bool wire)
	{
		var parts = spec.Split('/');
		if (parts[0].Contains('=')) (name, parts[0]) = (parts[0].Split('=')[0], parts[0].Split('=')[1]);
		var types = parts[0].Split('+', StringSplitOptions.RemoveEmptyEntries).Select(TypeOf).Where(t => t != null).ToList();
		foreach (var t in types.ToArray()) if (s_With.TryGetValue(t.Name, out var with)) types.AddRange(with.Split('+').Select(TypeOf).Where(w => w != null));
		var go = asset ? Host.Prefab(name) : new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		foreach (var t in types.Distinct())
			if (go.GetComponent(t) == null && go.AddComponent(t) is ImageEffectBase effect) effect.enabled = false;   // the round modes turn them on
		if (wire) foreach (var c in go.GetComponents<Component>()) Wire(c, asset, depth);
		if (parts.Length > 1) Make(name + "_child", parts[1], go.transform, asset, true, depth + 1, wire);
		if (!active && !asset) { go.AddComponent<UIPanel>(); go.SetActive(false); }   // a panel, popup or effect, shown when used
		return go;
	}

	// Fills the null inspector fields of a game behaviour: GameObject → a child object (hidden, as panels and
	// effects start), component → the scene's one of a game type or a child carrying it, art → a placeholder.
	static void Wire(Component c, bool asset, int depth)
	{
		if (depth > 8) return;
		var inside = new List<(FieldInfo, FieldInfo)>();   // a field's object and the field whose object holds it
		for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
			foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))
					&& (t.Assembly == Game || t.Assembly == typeof(Scenes).Assembly || s_Fields.ContainsKey(t.Name + "." + f.Name)))   // stand-ins: as listed
				{
					string key = c.GetType().Name + "." + f.Name;
					if (!s_Fields.ContainsKey(key)) key = t.Name + "." + f.Name;
					object v = f.GetValue(c), nv = s_Same.TryGetValue(key, out var same) ? Same(c, t, same)
						: Fill(c.gameObject, f.FieldType, key, f.Name, v, asset, false, depth);
					if (ReferenceEquals(v, nv)) continue;
					f.SetValue(c, nv);
					if (s_In.TryGetValue(key, out var holder)) inside.Add((f, t.GetField(holder)));
					if (!asset && nv != null && s_Close.TryGetValue(key, out var handler)) CloseButton.Add((nv as Component)?.gameObject ?? (GameObject)nv, c, handler);
					if (s_Tabs.TryGetValue(key, out var tab) && nv is UIToggle toggle)
					{
						(toggle.group, toggle.startsActive) = (c.GetHashCode(), tab[0] == '*');
						toggle.onChange.Add(new EventDelegate((MonoBehaviour)c, tab.TrimStart('*')));
					}
				}
		foreach (var (f, holder) in inside) ((Component)f.GetValue(c)).transform.SetParent(((GameObject)holder.GetValue(c)).transform, false);
	}

	// The object of the owner's field named (a GameObject or a component's), or its child carrying a type ("field/Type").
	static GameObject Same(Component c, Type t, string same)
	{
		object o = t.GetField(same.Split('/')[0]).GetValue(c);
		var go = o as GameObject ?? ((Component)o).gameObject;
		return same.Contains('/') ? go.GetComponentsInChildren<Component>(true).First(x => x.GetType().Name == same.Split('/')[1]).gameObject : go;
	}

	static object Fill(GameObject owner, Type type, string key, string name, object v, bool asset, bool element, int depth)
	{
		if (type == typeof(string)) return v ?? "";
		if (type.IsArray && Holds(type.GetElementType()))
		{
			var et = type.GetElementType();
			var names = s_Names.GetValueOrDefault(key)?.Split(' ');
			var a = (Array)v ?? Array.CreateInstance(et, names?.Length ?? s_Sizes.GetValueOrDefault(key, Placeholder(et) ? 16 : 4));
			for (int i = 0; i < a.Length; i++) a.SetValue(Fill(owner, et, key, names?[i] ?? name + i, a.GetValue(i), asset, true, depth), i);
			return a;
		}
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return v ?? Activator.CreateInstance(type);
		if (v is UnityEngine.Object o ? o != null : v != null) return v;
		if (Placeholder(type)) return MakePlaceholder(type, name);
		if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type)) return v;
		string spec = s_Fields.GetValueOrDefault(key, "");
		bool prefab = spec.StartsWith("prefab:");
		spec = spec.Replace("prefab:", "");
		if (spec == "null") return null;
		Type main = type == typeof(GameObject) || type == typeof(Transform) ? TypeOf(TypesIn(spec).FirstOrDefault() ?? "") : type;
		if (main != null && main.Assembly == Game && !element && !prefab)
		{
			// A part's reference to the panel it sits in; else a singleton's one object, or none when another
			// scene holds it (it registers itself at run time).
			for (var up = owner.transform; up != null; up = up.parent)
				if (up.GetComponent(main) is Component p) return type == typeof(GameObject) ? p.gameObject : p;
			if (s_RootTypes.Contains(main.Name) || main.GetMember("Instance", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.FlattenHierarchy).Length > 0)
			{
				if (!asset) foreach (var go in Host.Objects) if (go.GetComponent(main) is Component found) return type == typeof(GameObject) ? found.gameObject : found;
				if (s_RootTypes.Contains(main.Name)) return null;
			}
		}
		if (main != null && main.IsAbstract) return null;
		if (type != typeof(GameObject) && type != typeof(Transform)) spec = type.Name + (spec.StartsWith("/") ? "" : "+") + spec;
		bool shown = type != typeof(GameObject) && (type.Assembly != Game || element || s_Parts.Contains(type.Name)) || s_Parts.Contains(main?.Name ?? "");
		var parent = prefab && !asset ? null : owner.transform;
		foreach (var step in s_Under.GetValueOrDefault(key, "").Split('/', StringSplitOptions.RemoveEmptyEntries))
			parent = Make(step, "", parent, asset, true, depth, false).transform;
		var child = Make(name, spec, parent, asset || prefab, shown || prefab, depth + 1, true);
		return type == typeof(GameObject) ? child : child.GetComponent(type);
	}

	static bool Holds(Type t) => t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) || Placeholder(t);
	// Art and other assets (sprites, clips, materials …): blank placeholders.
	static bool Placeholder(Type t) => typeof(UnityEngine.Object).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject);

	static object MakePlaceholder(Type t, string name)
	{
		foreach (var ctor in t.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).OrderBy(k => k.GetParameters().Length))
			try { var p = (UnityEngine.Object)ctor.Invoke(new object[ctor.GetParameters().Length]); p.name = name; return p; }
			catch (Exception) { }
		return null;
	}
}

/// <summary>The lobby's NGUI buttons that only show or hide a panel (no game script opens these panels):
/// Open/Close the panel carrying that component, e.g. "click LobbyMenu.Open UIFriend".</summary>
public class LobbyMenu : MonoBehaviour
{
	public UIFriend m_Friend;
	public UI_Mail m_Mail;
	public UIOption m_Option;
	public UINickName m_NickName;
	public UIRankReward m_RankReward;
	public UI_FistStore m_FistStore;

	public void Open(string panel) => Panel(panel).SetActive(true);
	public void Close(string panel) => Panel(panel).SetActive(false);
	static GameObject Panel(string name)
	{
		Type type = Scenes.TypeOf(name) ?? throw new ArgumentException("no component type " + name);
		return Host.Objects.FirstOrDefault(go => go.GetComponent(type) != null) ?? throw new ArgumentException("no panel " + name);
	}
}

/// <summary>A panel's close button (NGUI: a UIButton with a UIEscUnit beside it, so the back key taps the topmost open one):
/// hides the panel, then calls the owner's handler, if any.</summary>
public class CloseButton : MonoBehaviour
{
	GameObject m_Panel;
	Component m_Owner;
	string m_Handler;

	public static void Add(GameObject panel, Component owner, string handler)
	{
		var go = new GameObject("CloseButton");
		go.transform.SetParent(panel.transform, false);
		var b = go.AddComponent<CloseButton>();
		(b.m_Panel, b.m_Owner, b.m_Handler) = (panel, owner, handler);
		go.AddComponent<UIEscUnit>();
	}

	public void OnClick()
	{
		m_Panel.SetActive(false);
		if (m_Handler != "") m_Owner.SendMessage(m_Handler);
	}
}

/// <summary>"Prev" holds nothing from the game: this moves on to the splash scene.</summary>
public class ToSplash : MonoBehaviour
{
	void Start() => Application.LoadLevel("SplashScene01");
}

/// <summary>An effect whose animation hides its object when played through (the enchant wait, success and fail).</summary>
public class AnimationEnd : MonoBehaviour
{
	float m_End;
	void OnEnable() => m_End = Time.time + 1f;
	void Update() { if (Time.time >= m_End) gameObject.SetActive(false); }
}
