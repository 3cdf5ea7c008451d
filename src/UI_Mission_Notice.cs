/*
 * Shows a mission notice: sets the icon sprite and the text, then plays the "NoticeMission" clip
 * on the linked Animation. Instance is set in Start, so callers reach it only after this object
 * has started.
 */
using UnityEngine;

public class UI_Mission_Notice : MonoBehaviour
{
    public static UI_Mission_Notice Instance;
    public UISprite m_Icon;
    public UILabel m_Text;
    public Animation _Ani;

    void Start()
    {
        Instance = this;
    }

    void Update()
    {

    }

    void OnDisable()
    {

    }

    void OnEnable()
    {
    }

    public void Show_MissionNotice(string Icon, string Desc)
    {
        m_Icon.spriteName = Icon;
        m_Text.text = Desc;
        _Ani.Play("NoticeMission");
    }
}
