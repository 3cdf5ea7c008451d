/*
 * Edits the player's nickname: the field is refilled from PlayerInfo on each enable, and an empty
 * name shows a popup instead of sending a request.
 */
using UnityEngine;

public class UINickName : MonoBehaviour{

    public UIInput m_Nick;

	void Start () {

    }
	
	void Update () {
	
	}

    void OnEnable () {
        m_Nick.text = PlayerInfo.Instance.m_Nickname;
    }

    public void OnClickNickName () {
        if(string.IsNullOrEmpty(m_Nick.text)) {
            UIManager.PopupDialog.OpenOneBtnPopup(Locale.Get("~NickNameEmpty"));
        } else {
            // The panel hides before the server replies. It reappears with the localized message
            // if the packet's ERROR is nonzero; otherwise the lobby character panel refreshes the
            // shown name.
            gameObject.SetActive(false);
            PlayerInfo.Instance.ChangeNickname(m_Nick.text, (packet, success) => {
                if(packet.ERROR == 0) {
                    UI_OPMainLobby_Character.Instance.SetNickName();
                } else {
                    UIManager.PopupDialog.OpenOneBtnPopup(packet.LOCALIZED_ERROR_MESSAGE);
                    gameObject.SetActive(true);
                }
            });
        }
    }
}
