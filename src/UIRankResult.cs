/*
 * Shows the league reward for a grade and final rank, and grants booster rewards when bReal is
 * set. The rank band chooses a reward string from the rank table entry, and the string is read as
 * a kind word and an amount separated by a space.
 */
using System;
using UnityEngine;

public class UIRankResult : MonoBehaviour {

    public UISprite m_SpriteIcon;
    public UILabel m_LabelValue;

    public UILabel m_LabelOrder;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

    public void ShowResult(int iGrade, int iRank, bool bReal = false) {
        gameObject.SetActive(true);
        GameInfo.RankRewardInfo info = Array.Find<GameInfo.RankRewardInfo>(GameInfo.m_RankInfoTable, element => element.index == iGrade);
        
        if(m_LabelOrder != null) {
            m_LabelOrder.text = Locale.Get(info.name) + " " + Locale.Get("~League") + " " + Locale.Get("~rankOrder", iRank.ToString());
        }

        string reword = string.Empty;
        // Ranks 1, 2 and 3 have their own rewards, 4–10 use tenthOver, 11–50 fiftiethOver and 51
        // upward hundredthOver; ranks below 1 fall into the tenthOver band.
        if(iRank == 1) {
            reword = info.first;
        } else if(iRank == 2) {
            reword = info.second;
        } else if(iRank == 3) {
            reword = info.third;
        } else if(iRank < 11) {
            reword = info.tenthOver;
        } else if(iRank < 51) {
            reword = info.fiftiethOver;
        } else {
            reword = info.hundredthOver;
        }
        
        // Example: "Booster3 5" selects booster 3 from the last character of the kind and amount
        // 5, so booster numbers are single digits. Money and cash only set the icon here and are
        // not granted.
        string[] values = reword.Split(' ');
        if(values[0] == "Money") {
            UIAtlasManager.Instance.SetIconName(m_SpriteIcon, UIAtlasManager.eType.Money);
        } else if(values[0] == "Cash") {
            UIAtlasManager.Instance.SetIconName(m_SpriteIcon, UIAtlasManager.eType.Cash);
        } else if(values[0].Contains("Booster")) {
            int booster = Int32.Parse(values[0].Substring(values[0].Length - 1, 1));
            UIAtlasManager.Instance.SetBoosterIcon(m_SpriteIcon, booster);
            if(bReal) {
                PlayerInfo.Instance.AddBoosterItem(booster, Int32.Parse(values[1]));
            }
        }

        // The second token is shown for every kind, so each reward string needs a space.
        m_LabelValue.text = values[1];        
    }
}
