/*
 * Each frame, once player data is loaded and the player is logged in, shows the new-mail marker
 * when the cached message count is above zero and hides it otherwise.
 */
using UnityEngine;

public class UI_MailCheck : MonoBehaviour
{
    public UISprite m_NewSprite;

	// Use this for initialization
	void Start ()
    {
        
    }

    void Update()
    {
        if (PlayerInfo.Instance.IsDataLoaded() && PlayerInfo.Instance.m_bIsLogined)
        {
            SetNewSprite();
        }
    }

    void OnEnable()
    {
    }

    public void SetNewSprite()
    {
        m_NewSprite.enabled = (PlayerInfo.Instance.m_MesssageCount> 0) ? true : false;
    }
}
