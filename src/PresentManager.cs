/*
 * Scales a point amount by its present type and adds it to PlayerInfo; Start makes the latest
 * instance the shared Instance.
 */
using UnityEngine;

public class PresentManager : MonoBehaviour
{
	public enum ePresentType
	{
		DailyPoint,
		FriendWinPoint,
		StaminaGiftPoint,
		InvitePoint,
		ItemBuyMoneyPoint,
		ItemBuyCashPoint,
		UsePoint
	}

	public ePresentType m_PresentType = ePresentType.DailyPoint;
	public static PresentManager Instance;

	void Start () 
	{
		Instance = this;
	}

	void Update () {
	
	}

	public void AddPresentPoint(ePresentType eType, float iNum = 0)
	{
		switch(eType)
		{
			// Purchase amounts become points at 1% for money buys and 5% for cash buys, so a 500
			// money purchase gives 5; every other type passes iNum through unchanged.
			case ePresentType.ItemBuyMoneyPoint: iNum *= 0.01f; break;
			case ePresentType.ItemBuyCashPoint:  iNum *= 0.05f; break;
		}
		PlayerInfo.Instance.AddPreasentPoint(iNum);
	}
}
