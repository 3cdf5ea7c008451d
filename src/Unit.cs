using UnityEngine;

/// <summary>
/// A pooled 2D actor of the stream: position, facing, life and a simple mover. Life is a plain
/// number (no clamp); the unit counts as dead at 0 or below, and Death runs once per life.
/// </summary>
public abstract class Unit : MonoBehaviour
{
	public enum eDirection { Left, Right, None }

	protected float m_Life;
	protected eDirection m_Direction = eDirection.Right;
	protected float m_fSpeed;
	protected Vector3 m_vTagetPos;
	protected bool m_bDeath;		// Death has run for the current life
	bool m_bMoveForever;			// SetMove's target is only a direction
	[SerializeField] SpriteRenderer m_Renderer;

	public float Life
	{
		get { return m_Life; }
		set { m_Life = value; if (value > 0f) m_bDeath = false; }
	}
	public bool IsDeath { get { return m_Life <= 0f; } }
	public virtual bool IsHero { get { return false; } }
	public bool IsWeapon { get { return this is Weapon; } }
	public bool IsBall { get { return this is Ball; } }
	public bool AleadySelected { get; set; }
	public bool IsSkillDeath { get; set; }

	public Transform ThisTransform { get { return transform; } }
	public GameObject ThisObject { get { return gameObject; } }
	public SpriteRenderer GetRenderer
	{
		get { if (m_Renderer == null) m_Renderer = GetComponentInChildren<SpriteRenderer>(); return m_Renderer; }
	}
	public Color CurColor { get { return GetRenderer.color; } set { GetRenderer.color = value; } }

	public Vector3 Position { get { return ThisTransform.position; } set { ThisTransform.position = value; } }
	public eDirection Direction { get { return m_Direction; } }
	public bool IsDirectionLeft { get { return m_Direction == eDirection.Left; } }
	/// <summary>Positive while the unit stands left of the hero.</summary>
	public float HeroDistance { get { return m_Hero.Position.x - Position.x; } }
	protected Hero m_Hero { get { return GameManager.Instance.m_Hero; } }

	public void AddPosX(float x) { Vector3 p = Position; p.x += x; Position = p; }
	public void AddPosY(float y) { Vector3 p = Position; p.y += y; Position = p; }

	/// <summary>bForever: the target only gives the direction, the move never ends by itself.</summary>
	public void SetMove(Vector3 target, float speed, bool bForever)
	{
		m_vTagetPos = target;
		m_fSpeed = speed;
		m_bMoveForever = bForever;
	}

	protected virtual void Awake() { }

	protected virtual void OnSpawned()
	{
		m_bDeath = false;
		m_fSpeed = 0f;
		AleadySelected = false;
		IsSkillDeath = false;
	}

	protected virtual void Update()
	{
		Move();
		MoveEnd();
	}

	protected virtual float Move()
	{
		if (m_fSpeed <= 0f)
			return 0f;
		float dx = (m_vTagetPos.x < Position.x ? -1f : 1f) * m_fSpeed * Time.deltaTime;
		AddPosX(dx);
		return dx;
	}

	/// <summary>True on the target, or once past it in the facing direction.</summary>
	protected bool CheckMoveEnd()
	{
		float d = m_vTagetPos.x - Position.x;
		return Mathf.Abs(d) < 0.05f || (IsDirectionLeft ? d > 0f : d < 0f);
	}

	/// <summary>True once per arrival: the speed is cleared on it.</summary>
	protected virtual bool MoveEnd()
	{
		if (m_fSpeed <= 0f || m_bMoveForever || !CheckMoveEnd())
			return false;
		m_fSpeed = 0f;
		return true;
	}

	/// <summary>The base takes no life (every unit keeps its own); it runs Death once when life is gone.</summary>
	public virtual bool GetHit(Unit c = null)
	{
		if (m_bDeath)
			return false;
		if (m_Life <= 0f)
		{
			m_bDeath = true;
			Death(c);
		}
		return true;
	}

	protected virtual void Death(Unit c) { }
}
