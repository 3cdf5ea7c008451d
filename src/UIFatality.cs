/*
 * Shows the fatality overlay: a side-matched button, a hit-count label with a combo animation, and
 * a progress bar that drains with the hero's fatality timer. SetAssaultUI(true) fills the bar and
 * starts the drain in Update, and SetAssaultUI(false) hides the overlay and clears the label.
 */
using UnityEngine;

public class UIFatality : MonoBehaviour
{
    public static UIFatality Instance;

    public GameObject m_Overkill_Button_Right;
    public GameObject m_Overkill_Button_Left;
    public GameObject m_Overkill_top_obj;
    public UISprite m_Overkill_Progress_Bar;
    public UILabel AssaultCounter_Label;

    public Animation m_Ani;

    private bool m_StartBar = false;
    bool m_bProgressValueFlag_OverKill;

    // Use this for initialization
	void Start () 
    {
        Instance = this;
	}
	
	// Update is called once per frame
	void Update ()
	{
        if (m_bProgressValueFlag_OverKill)
        {
            // While the drain is running, the fill is the timer divided by 2. A timer of 2 shows a
            // full bar and 0.5 shows a quarter. Once the timer reaches 0 or below, the bar is
            // emptied and draining stops.
            if (GameManager.Instance.m_Hero    .m_fFatalityTime > 0)
            {
                m_Overkill_Progress_Bar.fillAmount = GameManager.Instance.m_Hero.m_fFatalityTime / 2f;
            }
            else
            {
                m_bProgressValueFlag_OverKill = false;
                m_Overkill_Progress_Bar.fillAmount = 0;
            }
        }

	}

    public void SetAssaultUI( bool m_set )
    {
        m_Overkill_top_obj.SetActive(m_set);

        m_StartBar = m_set;
        if (m_set)
        {
            // Only the button on the side the hero faces is shown.
            m_Overkill_Button_Right.SetActive(!GameManager.Instance.m_Hero.IsDirectionLeft);
            m_Overkill_Button_Left.SetActive(GameManager.Instance.m_Hero.IsDirectionLeft);


            m_Overkill_Progress_Bar.fillAmount = 1;
            m_bProgressValueFlag_OverKill = true;
        }
        else
        {
            m_Overkill_Button_Right.SetActive(m_set);
            m_Overkill_Button_Left.SetActive(m_set);
            AssaultCounter_Label.text = string.Empty;
        }
    }

    public void PlayAssaultAni(string _HitCount)
    {
        AssaultCounter_Label.text = _HitCount;
        m_Ani.Play("Fatality_combo");
    }
}
