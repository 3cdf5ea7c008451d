/*
 * One row of the league reward table. Set stores a rank table entry and fills the grade name plus
 * six icon-and-amount pairs, one per rank band from first place to hundredthOver. When this row is
 * the player's league, it also marks the band the player's rank falls in.
 */
using System;
using UnityEngine;

public class UIRankRewardUnit : MonoBehaviour {

    private GameInfo.RankRewardInfo m_Info;

    public UILabel m_LabelGrade;
    public GameObject m_GradeBG;
    public UISprite[] m_SpriteIcons;
    public UILabel[] m_LabelValues;
    public GameObject[] m_Marks;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void Set(GameInfo.RankRewardInfo info) {
        m_Info = info;
        SetInfo();
    }

    private void SetInfo() {
        if(m_Info != null) {
            m_LabelGrade.text = Locale.Get(m_Info.name);
            // This order matches the icon, label and mark arrays, which therefore need six entries
            // each.
            string[] reword = {
                m_Info.first,
                m_Info.second,
                m_Info.third,
                m_Info.tenthOver,
                m_Info.fiftiethOver,
                m_Info.hundredthOver
            };

            for(int i = 0; i < reword.Length; ++i) {
                // Same "Kind Amount" format as the rank result panel: Money, Cash, or a kind
                // containing Booster whose last digit picks the booster. Any other kind keeps the
                // previous icon but still shows its amount.
                string[] values = reword[i].Split(' ');
                if(values[0] == "Money") {
                    UIAtlasManager.Instance.SetIconName(m_SpriteIcons[i], UIAtlasManager.eType.Money);
                } else if(values[0] == "Cash") {
                    UIAtlasManager.Instance.SetIconName(m_SpriteIcons[i], UIAtlasManager.eType.Cash);
                } else if(values[0].Contains("Booster")) {
                    UIAtlasManager.Instance.SetBoosterIcon(m_SpriteIcons[i], Int32.Parse(values[0].Substring(values[0].Length - 1, 1)));
                }
                m_LabelValues[i].text = values[1];
            }

            CheckMyPosition();
        }
    }

    public void CheckMyPosition() {
        // Example: rank 2 gives mark 1, rank 7 mark 3, rank 30 mark 4 and rank 120 mark 5.
        if(m_Info.index == PlayerInfo.Instance.m_LeagueGrade) {
            m_GradeBG.SetActive(true);
            int mark = 0;
            // Ranks 1-3 map to marks 0-2; rank 0 (no rank yet) gets no mark.
            if(PlayerInfo.Instance.m_LeagueRank < 4) {
                mark = PlayerInfo.Instance.m_LeagueRank - 1;
            } else if(PlayerInfo.Instance.m_LeagueRank < 11) {
                mark = 3;
            } else if(PlayerInfo.Instance.m_LeagueRank < 51) {
                mark = 4;
            } else {
                mark = 5;
            }

            if(mark >= 0) m_Marks[mark].SetActive(true);
        }
    }
}
