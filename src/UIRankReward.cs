/*
 * Builds the league reward table once on Start. The first UIRankRewardUnit found under the grid
 * serves as a template: it is cloned for each rank table entry, with position and scale reset, and
 * is then hidden, and the grid is told to reposition.
 */
using UnityEngine;

public class UIRankReward : MonoBehaviour {

    public UIGrid m_Grid;
    public UILabel m_LeagueRankInfo;

	// Use this for initialization
	void Start () {

        UIRankRewardUnit sample = m_Grid.GetComponentInChildren<UIRankRewardUnit>();

        foreach(GameInfo.RankRewardInfo info in GameInfo.m_RankInfoTable) {
            UIRankRewardUnit unit = ((GameObject)Instantiate(sample.gameObject)).GetComponent<UIRankRewardUnit>();
            // Setting parent keeps the world transform, so local position and scale are reset
            // afterwards to place the clone in the grid.
            unit.transform.parent = m_Grid.transform;
            unit.transform.localPosition = Vector3.zero;
            unit.transform.localScale = Vector3.one;
            unit.Set(info);
        }
        // The template is hidden only after cloning, so the clones start active.
        sample.gameObject.SetActive(false);
        m_Grid.repositionNow = true;

        m_LeagueRankInfo.text = Locale.Get("LeagueRankInfo");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
