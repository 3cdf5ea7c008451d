/*
 * Effects are made by name. Each prefab is loaded from Resources/Effect once, fitted with the
 * components callers reach for and cached, then every instance comes from EffectPool and is handed
 * back after a fixed delay. A few effects (back ray, fatality blood, avatar, leaf storm, blizzard)
 * are held in fields so a later call can move or remove the same instance. Kill drops roll between
 * heart, clock and coin. The special rounds' looks are toggled as behaviours on the camera named
 * "Main Camera".
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pooled effects by name (prefabs under Resources/Effect, kept on screen for a few seconds), the
/// kill drops (coins), and the camera's mode effects of the special rounds.
/// </summary>
public class EffectManager : MonoBehaviour
{
	public static EffectManager Instance;

	/// <summary>
	/// Seconds after which CreateEffect hands each instance back to EffectPool; the return is
	/// scheduled when the instance is made.
	/// </summary>
	const float m_fEffectTime = 3f;
	public GameObject m_CoinObject;

	/// <summary>
	/// Name to prefab, filled on a name's first request, so Resources.Load and the component
	/// additions run once per name.
	/// </summary>
	Dictionary<string, GameObject> m_Prefabs = new Dictionary<string, GameObject>();
	/// <summary>
	/// Single instances kept so later calls can reposition, recolour or destroy the same object.
	/// </summary>
	GameObject m_BackRay, m_Fatality, m_Avatar, m_LeafStorm, m_Blizzard;

	void Awake()
	{
		Instance = this;
	}

	public GameObject CreateEffect(string name) { return CreateEffect(name, Vector3.zero, Quaternion.identity); }
	public GameObject CreateEffect(string name, Vector3 pos) { return CreateEffect(name, pos, Quaternion.identity); }

	public GameObject CreateEffect(string name, Vector3 pos, Quaternion rot)
	{
		GameObject prefab;
		if (!m_Prefabs.TryGetValue(name, out prefab))
		{
			prefab = Resources.Load("Effect/" + name) as GameObject;
			// What the effects' callers reach for; the fire pillar burns and the ghost fades.
			System.Type script = name == "FirePillar" ? typeof(DamageArea) : name == "Ghost" ? typeof(GhostAura) : null;
			// Components are added to the prefab itself, so every later instance has them.
			// HitEffect and SetEffectBackRay read SpriteRenderer, and CreateGhost reads GhostAura.
			// A null script entry is skipped.
			foreach (System.Type t in new[] { typeof(Animation), typeof(ParticleSystem), typeof(SpriteRenderer), script })
				if (t != null && prefab.GetComponent(t) == null)
					prefab.AddComponent(t);
			m_Prefabs[name] = prefab;
		}
		GameObject obj = EffectPool.Instantiate(prefab, pos, rot);
		EffectPool.Destroy(obj, m_fEffectTime);
		return obj;
	}

	public void DestroyEffect(GameObject obj, float fDelay = 0f)
	{
		if (obj != null)
			EffectPool.Destroy(obj, fDelay);
	}

	// One effect that stays until cleared (made again if it has gone).
	GameObject Keep(GameObject obj, string name, Vector3 pos)
	{
		// An inactive object is treated as gone, and a fresh instance is made at pos.
		if (obj == null || !obj.activeSelf)
			return CreateEffect(name, pos);
		obj.transform.position = pos;
		return obj;
	}

	/// <summary>A coin where an enemy fell: now and then a heart (life) or a clock (time) instead.</summary>
	public void DropCoin(Vector3 pos)
	{
		// Without a coin prefab carrying Coin, nothing drops.
		if (m_CoinObject == null || m_CoinObject.GetComponent<Coin>() == null)
			return;
		// The heart is rolled first, and the clock only when that roll fails. With chances p and q
		// the clock's share is (1−p)·q: for p = 10% and q = 20%, that is 10% heart, 18% clock and
		// 72% coin.
		Coin.TYPE type = Util.CheckProbability(Config.Instance.hpDropProbability) ? Coin.TYPE.HP
			: Util.CheckProbability(Config.Instance.timeDropProbability) ? Coin.TYPE.TIME : Coin.TYPE.COIN;
		GameObject coin = EffectPool.Instantiate(m_CoinObject, pos, Quaternion.identity);
		coin.GetComponent<Coin>().SetType(type);
	}

	public void HitEffect(Transform hit, string tag, Transform hand, Weapon weapon, bool bLeft, Enemy.eEnemyType type, Color color)
	{
		// Weapon hits use their own effect. With no hit transform the effect appears at the
		// origin.
		GameObject obj = CreateEffect(weapon != null ? "Effect_Hit_Weapon" : "Effect_Hit", hit != null ? hit.position : Vector3.zero);
		obj.GetComponent<SpriteRenderer>().color = color;
	}

	public GameObject CreateGhost(SpriteRenderer renderer, Color color, float fTime)
	{
		GameObject obj = CreateEffect("Ghost", renderer.transform.position);
		obj.GetComponent<GhostAura>().Init(renderer.sprite, color, fTime);
		return obj;
	}

	public void SetEffectBackRay(Color color)
	{
		m_BackRay = Keep(m_BackRay, "Effect_BackRay", GameManager.Instance.m_Hero.Position);
		m_BackRay.GetComponent<SpriteRenderer>().color = color;
	}

	public void ClearEffectBackRay() { DestroyEffect(m_BackRay); m_BackRay = null; }
	public void SetEffectRangeAttack(Vector3 pos) { CreateEffect("Effect_RangeAttack", pos); }
	public void SetEffectAttack(string tag, Transform at, bool bLeft) { CreateEffect("Effect_Attack", at.position); }
	public void SetEffectDelayStrikeWave(Transform at) { CreateEffect("Effect_DelayStrikeWave", at.position); }
	public void SetEffectDelayStrikePow(Transform at) { CreateEffect("Effect_DelayStrikePow", at.position); }
	public void SetEffectPickup(Weapon weapon, Transform hand) { CreateEffect("Effect_Pickup", hand.position); }
	public void SetEffectEnemydash(Vector2 pos) { CreateEffect("Effect_Enemydash", pos); }
	public void SetEffectLastHit(Vector3 pos) { CreateEffect("Effect_LastHit", pos); }
	public void SetEffectBlood_Fatality(Transform at, Character.eFatalityType type, int index) { m_Fatality = CreateEffect("Effect_Fatality_" + type, at.position); }
	public void SetFatalityEffectClear() { DestroyEffect(m_Fatality); m_Fatality = null; }
	public void SetEffectAvatar(Vector2 pos, int count) { m_Avatar = Keep(m_Avatar, "Effect_Avatar", pos); }
	public void SetEffectLeafStormAvatar(Vector2 pos) { m_LeafStorm = Keep(m_LeafStorm, "Effect_LeafStorm", pos); }
	public void ClearEffectLeafStorm() { DestroyEffect(m_LeafStorm); DestroyEffect(m_Avatar); m_LeafStorm = m_Avatar = null; }
	public void SetEffectBlizzard(Vector2 pos) { m_Blizzard = Keep(m_Blizzard, "Effect_Blizzard", pos); }
	/// <summary>
	/// The clear also spawns a one-off closing effect at pos, which is pooled with the usual delay.
	/// </summary>
	public void ClearEffectBlizzard(Vector2 pos) { DestroyEffect(m_Blizzard); m_Blizzard = null; CreateEffect("Effect_BlizzardEnd", pos); }

	/// <summary>No blur filter on this camera; the assault's zoom (TimeScaleManager) carries it.</summary>
	public void SetMotionBlur(bool bSet) { }

	public void SetRetroMode(bool bSet) { SetCameraEffect<RetroFilmEffect>(bSet); }
	public void SetStormMode(bool bSet) { SetCameraEffect<StormEffect>(bSet); }
	public void SetGrayMode(bool bSet) { SetCameraEffect<WaveScaleEffect>(bSet); }
	/// <summary>
	/// Turns off all three camera looks at once, whichever round set them.
	/// </summary>
	public void ClearModeEffect() { SetRetroMode(false); SetStormMode(false); SetGrayMode(false); }

	void SetCameraEffect<T>(bool bSet) where T : Behaviour
	{
		// The camera is looked up on every call. Without that camera, or without the behaviour T
		// on it, the call does nothing.
		GameObject cam = GameObject.Find("Main Camera");
		T effect = cam != null ? cam.GetComponent<T>() : null;
		if (effect != null)
			effect.enabled = bSet;
	}
}
