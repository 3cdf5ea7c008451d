/*
 * Afterimage sprite that fades out and recycles itself. Update lowers alpha using unscaled time,
 * slides the object down if Drop was set, and hands it to EffectPool once alpha reaches zero.
 */
using UnityEngine;

public class Ghost : MonoBehaviour {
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
    float m_fTimeFactor = 2.0f;

    bool m_bDrop = false;

    public bool Drop
    {
        set
        {
            m_bDrop = value;
        }
    }

    void Start() {
        m_Color = this.MyRenderer.color;
        m_Color.a = 0.5f;        
    }

    void OnDespawned() {
        m_Color = Color.black;
        m_Color.a = 0.5f;
        // Restores the default rate so a pooled instance doesn't keep an earlier SetEndTime value.
        m_fTimeFactor = 2.0f;
	}

    void Update() {
        // Unscaled time keeps the fade running when Time.timeScale is slowed or zero. At the
        // default factor 2, alpha falls from 0.5 to zero in 0.25 s.
        m_Color.a -= Time.unscaledDeltaTime * m_fTimeFactor;
        this.MyRenderer.color = m_Color;
        if (m_bDrop)
        {
            Vector3 pos = this.transform.position;
            pos.y -= 0.6f * Time.unscaledDeltaTime;
            this.transform.position = pos;
        }

        if (m_Color.a <= 0) {
            EffectPool.Destroy(gameObject, 0.0f);
        }
    }

    public void Init(Sprite sprite, Color color) {
        MyRenderer.sprite		= sprite;
		MyRenderer.color		= color;
		m_Color					= color;
		m_Color.a				= 0.5f;
	}
	
	public void SetEndTime(float fTime) {
	    // The fade from 0.5 then lasts fTime / 4 seconds; for example, fTime 2 gives factor 1 and
	    // a 0.5 s fade.
	    m_fTimeFactor = 2.0f / fTime;
	}
}
