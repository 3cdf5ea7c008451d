/*
 * Shows and toggles three settings stored in PlayerInfo: background sound, effect sound and
 * vibration, each with a toggle and an ON/OFF label. Every click first flips the stored value and
 * then rereads all three through SetButtons, so the widgets follow PlayerInfo rather than their
 * own state.
 */
using UnityEngine;

public class UIOption : MonoBehaviour {
    public UIToggle		bgSoundToggle;
    public UILabel		bgSoundLabel;
    public UIToggle		effectSoundToggle;
    public UILabel		effSoundLabel;
    public UIToggle		vibrateToggle;
    public UILabel		vibrateLabel;
    private string onStr = "ON";
    private string offStr = "OFF";

    // Use this for initialization
    void Start () {
    	SetButtons();
	}

    private void SetButtons () {
        bgSoundToggle.value         = PlayerInfo.Instance.isBGSoundOn;
        effectSoundToggle.value     = PlayerInfo.Instance.isEffectSoundOn;
        vibrateToggle.value         = PlayerInfo.Instance.m_bVibrateOn;
        bgSoundLabel.text           = GetText(bgSoundToggle.value);
        effSoundLabel.text          = GetText(effectSoundToggle.value);
        vibrateLabel.text           = GetText(vibrateToggle.value);
	}

    private string GetText (bool bo) {
        if (bo)
            return onStr;
        else
            return offStr;
    }

    public void ClickBgSoundButton () {
        PlayerInfo.Instance.SetBGSound(!PlayerInfo.Instance.isBGSoundOn);
        SetButtons();
    }

    public void ClickEffSoundButton () {
        PlayerInfo.Instance.SetEffectSoundOn(!PlayerInfo.Instance.isEffectSoundOn);
        SetButtons();
    }

    public void OnClickVibrate () {
        // Vibration is flipped on the field itself, so Save is called here. Vibrate(50) runs
        // whichever way the setting changed.
        PlayerInfo.Instance.m_bVibrateOn = !PlayerInfo.Instance.m_bVibrateOn;
        PlayerInfo.Save();
        NativeManager.Instance.Vibrate(50);
        SetButtons();
    }
}
