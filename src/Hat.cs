/*
 * Hat or crown worn by a Character. SetHat records the owner, flags it as wearing a hat, and picks
 * the sprite, tint and offset. While the hat is in place, Update keeps a plain hat tinted with the
 * owner's BaseColor. Drop detaches it under physics. Hat returns to EffectPool when its local y
 * falls below -2 or when Destroy is called.
 */
using UnityEngine;

public class Hat : Unit
{
    public enum eHatType
    { Hat, Crown, Hat_01, Hat_02, Hat_03, Hat_04, Hat_05 }

    Character _char = null;

    public Sprite[] m_hat = null;
    eHatType m_HatType = eHatType.Hat;

    Color _color = new Color();

    public eHatType HatType
    {
        get { return m_HatType; }
    }
    public float fCrownOffSet = 0.3f;

    void Start()
    {
    }

    void Update()
    {
        // Once Drop clears the parent, local position equals world position, so this catches a hat
        // that has fallen below y -2.
        if (ThisTransform.localPosition.y < -2)
        {
            EffectPool.Destroy(ThisObject, 0f);
        }
        else
        {
            SetColor();
        }
    }

    public void SetColor()
    {
        switch (m_HatType)
        {
            case eHatType.Hat:
                GetRenderer.color = _char.BaseColor;
                break;
            case eHatType.Crown:
                GetRenderer.color = new Color(1, 1, 1, 1);
                break;
        }
    }

    protected override void OnSpawned()
    {
        // A spawned hat follows its parent without physics until Drop makes the rigidbody dynamic.
        rigidbody2D.isKinematic = true;
        GetRenderer.color = new Color(1, 1, 1, 1);
        GetRenderer.gameObject.layer = 0;
        GetRenderer.sortingLayerName = "Character";
    }

    public void SetHat(Character c, eHatType type)
    {
        m_HatType = type;

        if (c != null)
        {
            c.IsHat = true;
            _char = c;
        }

        SetHatImage();
    }

    void SetHatImage()
    {
        switch (m_HatType)
        {
            case eHatType.Hat:
                GetRenderer.sprite = m_hat[0];
                GetRenderer.color = Color.gray;
                GetRenderer.transform.localPosition = new Vector3(0, 0, 0);
                break;
            case eHatType.Crown:
                GetRenderer.sprite = m_hat[1];
                GetRenderer.color = new Color(1, 1, 1, 1);
                GetRenderer.transform.localPosition = new Vector3(0, fCrownOffSet, 0);
                break;
            default:
                // Other types index m_hat by enum value, so Hat_01 (value 2) reads m_hat[2]. The
                // array needs an entry for each enum value in use.
                GetRenderer.sprite = m_hat[(int)m_HatType];
                GetRenderer.color = Color.white;
                GetRenderer.transform.localPosition = new Vector3(0, 0, 0);
                break;
        }
    }

    public void Drop(Vector3 vForce)
    {
        if (GetRenderer.sprite.name == "crown_fall")
        {
            GetRenderer.transform.localPosition = new Vector3(0, 0, 0);
        }

        rigidbody2D.isKinematic = false;
        if (rigidbody2D != null)
        {
            
            // If the hero faces left, the push goes right (+1); if it faces right, the push goes
            // left. Applying the force one unit above the hat adds spin as well.
            int direction = GameManager.Instance.m_Hero.IsDirectionLeft ? 1 : -1;
            rigidbody2D.AddForceAtPosition(new Vector3(Random.Range(100, 200) * direction, Random.Range(200, 400), 0), new Vector2(ThisTransform.position.x, ThisTransform.position.y + 1));
            ThisTransform.parent = null;
            ThisTransform.localScale = Vector3.one;
        }
    }

    public void Destroy()
    {        
        // Detaching and resetting the scale first means the despawned object doesn't carry the
        // last parent's transform.
        ThisTransform.parent = null;
        ThisTransform.localScale = Vector3.one;
        EffectPool.Destroy(ThisObject, 0f);
    }
}
