/*
 * Completion popup that, while the tutorial is active, registers its own object with the tutorial
 * overlay when shown and resets the overlay target when hidden; SetLable copies m_Word into the
 * label.
 */
using UnityEngine;

public class UI_Complete : MonoBehaviour
{
    public UILabel m_Lable;
    public string m_Word;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
        if(TutorialUICustom.Instance.m_Active)
        {
            TutorialUICustom.Instance.SetButton(gameObject, true);
        }
    }

    void OnDisable()
    {
        if (TutorialUICustom.Instance.m_Active)
        {
            TutorialUICustom.Instance.ReSetObj();
        }
    }

    public void SetLable()
    {
        m_Lable.text = m_Word;
    }
}
