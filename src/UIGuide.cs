/*
 * Drives the on-screen hit-zone guide. Each frame it scans the enemy stream for the nearest
 * qualifying unit on each side and stretches an extension sprite out to it, lighting a side
 * indicator. SetGuideState switches between normal, miss and hit displays, and the side indicators
 * only respond while the state is Normal. Weapon icons are kept in three per-type dictionaries,
 * and every add, remove or clear rebuilds a flat list and re-spaces the icons around the middle
 * item. It also holds the heal effect that ShowHealSprite plays and SetVisible can switch off.
 */
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class UIGuide : MonoBehaviour {

	/// <summary>
	/// Static handle assigned in Awake, so the last instance to wake is the one other code reaches.
	/// </summary>
	public static UIGuide Instance;
	
	public GameObject m_Hit, m_Miss, m_MissGuide, m_LeftOn, m_RightOn;
	public GameObject m_WeaponGuide, m_WeaponLeftOn, m_WeaponRightOn;
	public UISprite m_ExtendLeftOn, m_ExtendRightOn;
	
	public GameObject m_MiddleItem;
	public GameObject m_WeaponIconPrefab;

	/// <summary>
	/// Current display state, stored by SetGuideState; SetLeftOn and SetRightOn act only while it
	/// is Normal.
	/// </summary>
	eGuideState m_State;
	/// <summary>
	/// True while the weapon guide is shown; it makes the side indicators also toggle their weapon
	/// counterparts.
	/// </summary>
	bool m_bWeaponGudie = false;
	/// <summary>
	/// Scratch list rebuilt from the three dictionaries on every AlignWeaponIcons call, in arrow,
	/// dagger, bomb order.
	/// </summary>
	List<GameObject> m_WeaponIcons = new List<GameObject>();
	/// <summary>
	/// One icon per weapon; Dictionary.Add throws if the same weapon is added twice without being
	/// removed.
	/// </summary>
	Dictionary<Weapon, GameObject> m_ArrowIcons = new Dictionary<Weapon, GameObject>();
	Dictionary<Weapon, GameObject> m_DaggerIcons = new Dictionary<Weapon, GameObject>();
	Dictionary<Weapon, GameObject> m_BombIcons = new Dictionary<Weapon, GameObject>();
	
	public enum eGuideState
	{
		Normal,
		Miss,
		Hit,
	}

	void Awake()
	{
		Instance = this;
		m_HealSprite = m_Heal.GetComponent<SpriteRenderer>();
	}

	void Update()
	{
		Unit lastLeftUnit = null;
		Unit lastRightUnit = null;
		foreach (Unit enemy in StreamManager.Instance.GetEnemyList())
		{
			var bIsEnabled = false;
			if (enemy.IsWeapon == true)
			{
				bIsEnabled = !BrawlController.IsBrawling && !(enemy as Weapon).IsAttackEnemy;
			}
			else
			{
				var tmpEnemyTemp = enemy as Enemy;
				bIsEnabled = (tmpEnemyTemp == null) || (tmpEnemyTemp.HasThrown == false);
			}
			
			// A unit qualifies only if it is alive, already selected, not yet inside the guide,
			// and enabled: a weapon while no brawl runs and it is not attacking, any other unit
			// unless it is an Enemy that has thrown.
			if (!enemy.IsDeath && bIsEnabled && enemy.AleadySelected && !GameManager.Instance.CheckInGuide(enemy))
			{
				// Weapons take their side from the sign of HeroDistance; other units use their own
				// facing flag.
				var enemyIsLeft = enemy.IsWeapon ? enemy.HeroDistance < 0.0f : enemy.IsDirectionLeft;
				if (enemyIsLeft)
				{
					// Keeps the left unit with the largest x, the one nearest from the left; the
					// right side keeps the smallest x. Left units at x -5 and -2 leave -2 chosen.
					if (null == lastLeftUnit || lastLeftUnit.Position.x < enemy.Position.x)
						lastLeftUnit = enemy;
				}
				else
				{
					if (null == lastRightUnit || lastRightUnit.Position.x > enemy.Position.x)
						lastRightUnit = enemy;
				}
			}
		}
		// The nearest right-side unit is passed with bIsLeft true, so it sizes m_ExtendLeftOn and
		// calls SetLeftOn; the left-side unit drives the right pair. A null unit hides that
		// extension.
		ExtendGuide(true, lastRightUnit);
		ExtendGuide(false, lastLeftUnit);
	}

	void OnEnable()
	{
		AlignWeaponIcons();
	}

	/// <summary>
	/// Normal hides everything; Miss and Hit both hide the side indicators and show the miss guide,
	/// with Miss leaving m_Hit as it was.
	/// </summary>
	public void SetGuideState(eGuideState eState)
	{
		if (eState == eGuideState.Normal)
		{
			m_LeftOn.SetActive(false);
			m_RightOn.SetActive(false);
			m_Hit.SetActive(false);
			m_Miss.SetActive(false);
			m_MissGuide.SetActive(false);
		}
		else if (eState == eGuideState.Miss)
		{
			m_LeftOn.SetActive(false);
			m_RightOn.SetActive(false);
			m_Miss.SetActive(true);
			m_MissGuide.SetActive(true);
		}
		else if (eState == eGuideState.Hit)
		{
			m_LeftOn.SetActive(false);
			m_RightOn.SetActive(false);
			m_Hit.SetActive(true);
			m_Miss.SetActive(false);
			m_MissGuide.SetActive(true);
		}

		m_State = eState;
	}

	/// <summary>
	/// Ignored outside Normal, so during Miss or Hit the per-frame extension updates cannot relight
	/// the indicators.
	/// </summary>
	public void SetLeftOn(bool bActive)
	{
		if (m_State == eGuideState.Normal)
		{
			m_LeftOn.SetActive(bActive);
			if (m_bWeaponGudie)
			{
				m_WeaponLeftOn.SetActive(bActive);
			}
		}
	}

	public void SetRightOn(bool bActive)
	{
		if (m_State == eGuideState.Normal)
		{
			m_RightOn.SetActive(bActive);
			if (m_bWeaponGudie)
			{
				m_WeaponRightOn.SetActive(bActive);
			}
		}
	}

	public void WeaponGuide(bool bAdd)
	{
		m_bWeaponGudie = bAdd;
		m_WeaponGuide.SetActive(bAdd);
		// Guide width read by GameManager: 3.76 with the weapon guide, 2.48 without.
		GameManager.Instance.m_GuideSize = bAdd ? 3.76f : 2.48f;
	}

	// extend guide
	public void ExtendGuide(bool bIsLeft, Unit unit = null)
	{
		var extendGuide = bIsLeft ? m_ExtendLeftOn : m_ExtendRightOn;
		if (unit != null)
		{
			// Update Position.

			if (!extendGuide.gameObject.activeSelf)
				extendGuide.gameObject.SetActive(true);

			// Converts screen pixels into NGUI virtual pixels; a manualHeight of 720 on a
			// 1440-pixel screen gives 0.5.
			var ratio = (float)UIRoot.list[0].manualHeight / (float)Screen.height;

			var enemyPos = Util.Convert3DToNGUI(unit.Position, 0f);
			var enemyPosGUI = Util.ConvertNGUIToGUI(enemyPos);
			var extendGuidePosGUI = Util.ConvertNGUIToGUI(extendGuide.transform.position);

			// Width is the horizontal screen distance from the sprite to the unit, scaled to UI
			// units: 300 pixels apart with ratio 0.5 gives 150.
			extendGuide.width = (int)(Util.Abs(enemyPosGUI.x - extendGuidePosGUI.x) * ratio);

			if (bIsLeft)
				SetLeftOn(true);
			else
				SetRightOn(true);
		}
		else
		{
			if (extendGuide.gameObject.activeSelf)
				extendGuide.gameObject.SetActive(false);
		}
	}
	
	public void AddWeaponIcon(Weapon weapon)
	{
		Dictionary<Weapon, GameObject> weaponDictionary;
		string spriteName;
		// Only bows, daggers and bombs get icons; any other type returns before anything is
		// created.
		if (weapon.WeaponType == Weapon.eWeaponType.Bow)
		{
			weaponDictionary = m_ArrowIcons;
			spriteName = "In_G_Guide_Middle_Arrow";
		}
		else if (weapon.WeaponType == Weapon.eWeaponType.Dagger)
		{
			weaponDictionary = m_DaggerIcons;
			spriteName = "In_G_Guide_Middle_Knife";
		}
		else if (weapon.WeaponType == Weapon.eWeaponType.Bomb)
		{
			weaponDictionary = m_BombIcons;
			spriteName = "In_G_Guide_Middle_Boom";
		}
		else
			return;
		
		// Pooled instance reparented under the middle item, with its local scale reset to one
		// after the move.
		GameObject go = Pool.Instantiate(m_WeaponIconPrefab);
		go.transform.parent = m_MiddleItem.transform;
		go.transform.localScale = Vector3.one;
		var sprite = go.GetComponent<UISprite>();
		sprite.spriteName = spriteName;
		sprite.MakePixelPerfect();
		
		weaponDictionary.Add(weapon, go);
		
		AlignWeaponIcons();
	}
	
	public void RemoveWeaponIcon(Weapon weapon)
	{
		GameObject go = null;
		// If the weapon has no icon, go stays null and nothing is destroyed, but the icons are
		// still realigned.
		if (weapon.WeaponType == Weapon.eWeaponType.Bow)
		{
			if (m_ArrowIcons.ContainsKey(weapon))
			{
				go = m_ArrowIcons[weapon];
				m_ArrowIcons.Remove(weapon);
			}
		}
		else if (weapon.WeaponType == Weapon.eWeaponType.Dagger)
		{
			if (m_DaggerIcons.ContainsKey(weapon))
			{
				go = m_DaggerIcons[weapon];
				m_DaggerIcons.Remove(weapon);
			}
		}
		else if (weapon.WeaponType == Weapon.eWeaponType.Bomb)
		{
			if (m_BombIcons.ContainsKey(weapon))
			{
				go = m_BombIcons[weapon];
				m_BombIcons.Remove(weapon);
			}
		}
		else
			return;
		
		if (go != null)
			Pool.Destroy(go, 0f);
		
		AlignWeaponIcons();
	}
	
	/// <summary>
	/// Every icon goes back to the pool before the dictionaries are cleared.
	/// </summary>
	public void RemoveAllIcons()
	{
		foreach (GameObject go in m_ArrowIcons.Values)
		{
			Pool.Destroy(go, 0f);
		}
		foreach (GameObject go in m_DaggerIcons.Values)
		{
			Pool.Destroy(go, 0f);
		}
		foreach (GameObject go in m_BombIcons.Values)
		{
			Pool.Destroy(go, 0f);
		}
		m_ArrowIcons.Clear();
		m_DaggerIcons.Clear();
		m_BombIcons.Clear();
		AlignWeaponIcons();
	}
	
	void AlignWeaponIcons()
	{
		m_WeaponIcons.Clear();
		foreach (GameObject go in m_ArrowIcons.Values)
		{
			m_WeaponIcons.Add(go);
		}
		foreach (GameObject go in m_DaggerIcons.Values)
		{
			m_WeaponIcons.Add(go);
		}
		foreach (GameObject go in m_BombIcons.Values)
		{
			m_WeaponIcons.Add(go);
		}
		
		// The middle item is hidden when there are no icons.
		m_MiddleItem.SetActive(m_WeaponIcons.Count>0);
		if (m_WeaponIcons.Count > 0)
		{
			// Icons share 35 units of width centred on zero. Three icons give an offset of about
			// 11.67 and x values of -11.67, 0 and 11.67; a single icon sits at 0.
			float offset = 35f / m_WeaponIcons.Count;
			float x = -offset * (m_WeaponIcons.Count-1) / 2;
			foreach (GameObject go in m_WeaponIcons)
			{
				Vector3 pos = go.transform.localPosition;
				pos.x = x;
				pos.y = 0;
				go.transform.localPosition = pos;
				x += offset;
			}
		}
	}

	public void SetVisible(bool bShow)
	{
		if (m_Heal.animation.IsPlaying("Effect_Heal") == true)	// Device Lock 시에 현상 파악 불가. 강제로 꺼주도록 합니다.
				m_Heal.SetActive(false);
		gameObject.SetActive(bShow);
	}

	public GameObject m_Heal;
	SpriteRenderer m_HealSprite;

	/// <summary>
	/// Speed is 2 plus twice the unscaled frame time, about 2.03 at 60 fps, or 10 while the special
	/// attack reports IsTheOneActive; a recovery fly-in is triggered each time.
	/// </summary>
	public void ShowHealSprite()
	{
		if(m_Heal.activeInHierarchy == false)
			m_Heal.SetActive(true);

		float animationSpeed = 2.0f + (2.0f * Time.unscaledDeltaTime);
		if (SpecialAttackManager.Instance.IsTheOneActive)
			animationSpeed = 10.0f;
		UIFlyIn.Instance.Fly_In_Skills((int)e_ItemType.Recovery, "Heal");
		m_Heal.animation["Effect_Heal"].speed = animationSpeed;
		m_Heal.animation.Play("Effect_Heal");
	}
}
