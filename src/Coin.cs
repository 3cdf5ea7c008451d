/*
 * Pooled pickup that fires once the hero's x is within 0.32 units, whatever the y. HP heals 1,
 * TIME adds 5 seconds and a plain coin only animates. It then plays "Coin" and goes back through
 * EffectPool.Destroy with a 1 second delay. The destroying flag blocks repeat pickups until
 * OnDespawned clears it.
 */
using UnityEngine;

public class Coin : MonoBehaviour {

    public enum TYPE { COIN, HP, TIME }

    public Sprite[] m_spriteTemplate;
	Coin.TYPE type = Coin.TYPE.COIN;
	bool destroying = false;
	
	ParticleSystem particle = null;

	// Use this for initialization
	void Start () {
		particle = GetComponentInChildren<ParticleSystem>();
	}

	void OnDespawned()
	{
		
		destroying = false;
	}
	
	void OnSpawned()
	{
		animation.Play( "CoinIdle" );
		if(particle != null) particle.loop = true;	// Update turned it off at the last pickup
	}
	
    public void SetType(Coin.TYPE t)
    {
        SpriteRenderer sr = GetComponentInChildren<SpriteRenderer>();
        type = t;
        // The sprite is chosen by enum value: COIN 0, HP 1, TIME 2.
        sr.sprite = m_spriteTemplate[(int)type];
    }

	// Update is called once per frame
	void Update () {
		Vector3 heroPos = GameManager.Instance.m_Hero.Position;
		
		if(destroying == false)
		{
			if(Mathf.Abs(heroPos.x - transform.position.x) < 0.32f)
			{
				if(type == Coin.TYPE.HP)
				{
					GameManager.Instance.m_Hero.Heal(1);
				}
				else if(type == Coin.TYPE.TIME)
				{
					GameManager.Instance.remainTime += 5f;
				}

				animation.Play("Coin");
				EffectPool.Destroy( gameObject, 1f );
				destroying = true;
				
				if(particle != null)
				{
					particle.loop = false;
				}
			}
		}
		
	}
}
