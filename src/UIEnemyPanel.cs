/*
 * Keeps a panel pinned to an Enemy's projected screen position and shows a background chosen by
 * enemy kind (brawler, healer or regular). For regular enemies with more than one life, it also
 * shows a vertical stack of arrow or mark icons. SetOwner must be called after spawning: it stores
 * the enemy and builds the panel through InitLifePanel. Each Update then moves the panel and runs
 * UpdateLifePanel, which swaps to a plain panel while the enemy is weakened and drops one icon per
 * frame until the count matches the enemy's Life. The panel is handed to EffectPool once the enemy
 * dies, is deactivated, or has no owner.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIEnemyPanel : MonoBehaviour
{
    public UISprite m_PanelBG;
    public GameObject m_PanelGlow;

    public UISprite m_BrawlerBG;
    public UISprite m_HealerBG;
    #region Private Class Variables
    /// <summary>
    /// Set only by SetOwner. While it is null, Update hands the panel to EffectPool instead of
    /// positioning it.
    /// </summary>
    private Enemy m_Owner;
    #endregion


    #region Public Class Variables
    /// <summary>
    /// Icon objects laid out 19 units apart going down from y = 0. For a regular enemy, only the
    /// first m_Life of them are switched on.
    /// </summary>
    public List<GameObject> m_Lifes;
    #endregion

    /// <summary>
    /// Number of life icons the panel is showing. It can lag behind the owner's Life, and
    /// UpdateLifePanel lowers it by one per frame. Brawlers and healers use 1, and a brawler's
    /// value drops to 0 while it is the active brawler.
    /// </summary>
    private int m_Life;
    /// <summary>
    /// Last IsWeaken value seen. UpdateLifePanel compares against it so the panel is rebuilt only
    /// when the weakened state changes.
    /// </summary>
    private bool m_bIsBonus;//보너스냐?

    public GameObject m_LifePanel;




    void Start()
    {
    }
    void Update()
    {
        if (m_Owner != null)
        {
            Vector3 p = Util.Convert3DToNGUI(m_Owner.Position);

            transform.position = p;

            UpdateLifePanel();
        }
        else
        {
            Destroy();
        }
        
    }

    public void SetOwner(Enemy enemy)
    {
        m_Owner = enemy;

        InitLifePanel();
    }

    private void Destroy()
    {
        EffectPool.Destroy(gameObject, 0);
    }

    /// <summary>
    /// Swaps the background to the "_02" sprite of the owner's side colour, then hands the object
    /// to EffectPool after 0.1 seconds.
    /// </summary>
    private IEnumerator BgBroken()
    {
        m_PanelBG.spriteName = m_Owner.IsDirectionLeft ? "In_G_Guide_H_P_Red_02" : "In_G_Guide_H_P_Blue_02";

        yield return new WaitForSeconds(0.1f);
        EffectPool.Destroy(gameObject, 0);
    }

    private void InitLifePanel()
    {
        m_bIsBonus = false;

        m_LifePanel.SetActive(m_bIsBonus? false : true);

        // Hides every icon first, so icons from an earlier, larger life count don't stay visible
        // after a rebuild.
        for (int i = 0; i < m_Lifes.Count; i++)
            m_Lifes[i].SetActive(false);

        if (m_Owner != null)
        {
            if (m_Owner.IsBrawler )
            {
                m_PanelBG.gameObject.SetActive(false);
                m_PanelGlow.SetActive(m_Owner.AleadySelected);
         
                m_BrawlerBG.gameObject.SetActive(true);
                m_HealerBG.gameObject.SetActive(false);
                m_Life = 1;
            }
            else if (m_Owner.IsHealer)
            {
                m_PanelBG.gameObject.SetActive(false);
                m_PanelGlow.SetActive(m_Owner.AleadySelected);

                m_BrawlerBG.gameObject.SetActive(false);
                m_HealerBG.gameObject.SetActive(true);
                m_Life = 1;
            }
            else
            {
                SetPanelImage();

                m_BrawlerBG.gameObject.SetActive(false);
                m_HealerBG.gameObject.SetActive(false);
                m_Life = (int)m_Owner.Life;
                // An enemy with one life gets no icons, only the background.
                if (m_Life > 1)
                {
                    int index = m_Owner.IsDirectionLeft ? 0 : 1;
                    for (int i = 0; i < m_Lifes.Count; i++)
                    {
                        if (i < m_Life)
                        {
                            m_Lifes[i].SetActive(true);
                            UISprite sprite = m_Lifes[i].GetComponent<UISprite>();
                            sprite.transform.localScale = Vector3.one;
                            sprite.transform.localPosition = Vector3.zero;
                            Vector3 pos = sprite.transform.localPosition;
                            pos.y = -19 * i;
                            sprite.transform.localPosition = pos;

                            // Icon i reads Command[m_Life - 2 - i]. With m_Life = 3, icon 0 reads
                            // Command[1] and icon 1 reads Command[0]. Icon 2 gets -1, so the
                            // lowest icon is never a mark.
                            int commendIndex = m_Life - 1 - (i + 1);
                            bool bMark = (commendIndex >= 0 && m_Owner.Command[commendIndex] == 'D') ? true : false;
                            // sign is index * 2 plus 1 for a mark, which maps 0, 1, 2, 3 to
                            // R_Arrow, R_Mark, L_Arrow, L_Mark. Example: a left-facing enemy
                            // (index 0) with m_Life 3 and Command[1] = 'D' shows R_Mark, then
                            // L_Arrow, L_Arrow.
                            int sign = bMark ? index * 2 + 1 : index * 2;
                            string Image = sign == 0 ? "R_Arrow" : (sign == 1 ? "R_Mark" : (sign == 2 ? "L_Arrow" : "L_Mark"));
                            sprite.spriteName = "In_G_combat_" + Image;
                            // After a mark, index flips between 0 and 1, so the icons below it use
                            // the other side's images.
                            index = bMark ? (index + 1) % 2 : index;
                        }
                    }
                }
            }
        }
    }
    private void UpdateLifePanel()
    {
        if (m_bIsBonus != m_Owner.IsWeaken && !m_Owner.IsHealer)//보너스냐?
        {
            m_bIsBonus = m_Owner.IsWeaken;

            if (m_bIsBonus)
            {
                SetPanelImage();

                m_BrawlerBG.gameObject.SetActive(false);
                m_HealerBG.gameObject.SetActive(false);
            }
            else
            {
                InitLifePanel();
            }

            m_LifePanel.SetActive(m_bIsBonus ? false : true);
        }

        if (m_Owner != null)
        {
            if ( !m_bIsBonus)
            {
                if (m_Owner.IsBrawler)
                {
                    if (BrawlController.IsBrawling)
                    {
                        if (BrawlController.Instance.Brawler == m_Owner)
                            m_Life = 0;
                    }
                }
                else
                {
                    SetPanelImage();

                    // When the owner loses a life, the first active icon (the top one) is hidden
                    // and m_Life goes down by 1. The remaining active icons are moved back up from
                    // y = 0. This runs again each frame until m_Life equals Life.
                    if (m_Life != m_Owner.Life && m_Lifes.Count > 0)
                    {
                        bool bFirst = true;

                        int index = 0;//밑에부터...
                        var enumerator = m_Lifes.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            if (enumerator.Current.activeSelf)
                            {
                                if (bFirst)
                                {
                                    m_Life -= 1;
                                    enumerator.Current.SetActive(false);
                                    bFirst = false;
                                }
                                else
                                {
                                    Vector3 pos = enumerator.Current.transform.localPosition;
                                    pos.y = -19 * index;
                                    index++;
                                    enumerator.Current.transform.localPosition = pos;
                                }
                            }
                        }
                    }
                }
            }

            // The BossManager branch lets a brawler whose m_Life was set to 0 during a brawl
            // remove its panel.
            if (m_Owner.Life == 0 || !m_Owner.gameObject.activeSelf || (BossManager.IsActive && m_Life == 0))//0일때 파괴할껜데요?
            {
                Destroy();
            }
        }

      
    }
    private void SetPanelImage()
    {
        m_PanelBG.gameObject.SetActive(true);
        string str = m_Owner.IsDirectionLeft ? "In_G_Guide_H_P_Red" : "In_G_Guide_H_P_Blue";
        // Appends "Grey" to the sprite name while the owner has not been selected, and the glow
        // follows the same flag.
        if (!m_Owner.AleadySelected)
            str = str + "Grey";
        m_PanelBG.spriteName = str;
        m_PanelGlow.SetActive(m_Owner.AleadySelected);
    }
}
