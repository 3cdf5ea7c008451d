/*
 * Friend picker shown before a game starts. Enabling it clears any chosen friend, closes it at
 * once when the store type is NONE, and otherwise loads the friend list into the view.
 * UI_GameStart3 checks stamina, then either shows a short noodle animation before handing off to
 * UIManager.UI_GameStart3, or offers the noodle shop.
 */
using UnityEngine;

public class UIFriendSelect : DListViewController
{
    public GameObject m_Noodles;
    /// <summary>
    /// Countdown for the noodle animation. LateUpdate decreases it only while it is above 0.
    /// </summary>
    float m_fNoodlesTime = 0;

    public UILabel m_FriendSelectInfo;


	// Use this for initialization
	void Start ()
    {
	
	}
	
	// LateUpdate is called once per frame
	void LateUpdate ()
    {
        if (m_fNoodlesTime > 0)
        {
            // Uses scaled time, so with a 0.5 start the hand-off happens after half a second of
            // game time. Then the noodles are hidden, the game start continues, and this panel
            // closes.
            m_fNoodlesTime -= Time.deltaTime;
            if (m_fNoodlesTime <= 0)
            {
                m_Noodles.SetActive(false);
                UIManager.Instance.UI_GameStart3();
                gameObject.SetActive(false);
            }
        }
	}

    void OnEnable()
    {
        m_FriendSelectInfo.text = Locale.Get("FriendSelectInfo");
        // Clears the previous pick so an old friend is not carried into this game.
        PlayerInfo.Instance.m_PlayFriend = null;

		if(UIManager.Instance.m_StoreType == UIManager.eStoreType.NONE) 
		{
			gameObject.SetActive(false);
			return;
		}


        UIManager.ShowWaitMessage(true, false);
        PlayerInfo.Instance.FriendList((HttpNetwork.Packet p, bool success) =>
        {
            UIManager.ShowWaitMessage(false, false);
            if (success)
            {
                SetArrayModel(PlayerInfo.Instance.m_FriendInfos.ToArray());
            }
            else
            {
                UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE, null);
            }
        });
    }

    
    public void UI_GameStart3()
    {
        // Any nonzero stamina starts the animation. Zero instead shows a popup whose OK opens the
        // noodle cash shop and closes this panel.
        if (PlayerInfo.Instance.m_Stamina != 0)
        {
            SoundManager.Instance.SoundPlay("gong", -1);
            m_Noodles.SetActive(true);
            m_fNoodlesTime = 0.5f;
        }
        else
        {
            string strMsg = Locale.Get("LackOfStamina");

            UIManager.PopupDialog.OpenOneBtnPopup(strMsg,
                                                  (bool buttonOK) =>
                                                  {
                                                      if (buttonOK == true)
                                                      {
                                                          UIManager.Instance.OpenCashShop_Noodles();
                                                          gameObject.SetActive(false);
                                                      }
                                                  });
        }
    }

    public void SetActive()
    {
        gameObject.SetActive(false);
    }
}
