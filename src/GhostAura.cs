/*
 * Expanding aura that fades over a set duration. Each Update turns the scaled time since Init or
 * Start into progress t. It fades alpha as 1 - t, grows the scale from 1 to 1.5, scrolls the
 * material's aura offset, and returns the object to EffectPool when alpha reaches zero.
 */
using UnityEngine;

public class GhostAura : MonoBehaviour
{
    public SpriteRenderer MyRenderer
    {
        get
        {
            if (m_Renderer == null)
            {
                m_Renderer = GetComponent<SpriteRenderer>();
            }
            return m_Renderer;
        }
    }

    SpriteRenderer m_Renderer = null;

    public Color m_Color;
    private float m_startTime;
    private float duration = 1.0f;

    void Start()
    {
        m_Color = this.MyRenderer.color;
        m_Color.a = 0.5f;
        m_startTime = Time.time;
    }

    void OnDespawned()
    {
        m_Color = Color.black;
        m_Color.a = 0.5f;
    }

    void Update()
    {
        float t = (Time.time - m_startTime) / duration;
        // Alpha comes straight from t, so the 0.5 set in Init is overwritten on the next frame.
        // With duration 1 and t = 0.25, alpha is 0.75 and scale is 1.125.
        m_Color.a = 1.0f - t;
        transform.localScale = Vector3.Lerp(Vector3.one, Vector3.one * 1.5f, t);

        this.MyRenderer.color = m_Color;
        MyRenderer.material.SetFloat("_AuraTexOffsetX", Time.time);

        if (m_Color.a <= 0)
        {
            EffectPool.Destroy(gameObject, 0.0f);
        }
    }

    public void Init(Sprite sprite, Color color, float fTime)
    {
        duration = fTime;
        MyRenderer.sprite		= sprite;
		MyRenderer.color		= color;
		m_Color					= color;
		m_Color.a				= 0.5f;

        transform.localScale = Vector3.one;

        // Restarting the clock here lets a reused object replay the whole fade.
        m_startTime = Time.time;
	}
}
