using UnityEngine;

/// <summary>
/// Modal message box with one button (OK), two buttons (OK and Cancel) or the priced revival
/// offer (OK shows the cash price). Open means this GameObject is active, closed means inactive.
/// </summary>
public class UI_Popup : MonoBehaviour
{
	public delegate void Callback(bool isOk);

	public UILabel m_LabelMessage;
	public GameObject m_BtnCancel;
	public GameObject m_PriceObj;	// cash icon and price on the OK button of the revival offer
	public UILabel m_LabelPrice;

	Callback m_Callback;

	public void OpenOneBtnPopup(string strMessage, Callback callback = null)
	{
		Open(strMessage, callback, false, -1);
	}

	public void OpenTwoBtnPopup(string strMessage, Callback callback)
	{
		Open(strMessage, callback, true, -1);
	}

	public void OpenGoldBtnPopup(string strMessage, int price, Callback callback)
	{
		Open(strMessage, callback, true, price);
	}

	void Open(string strMessage, Callback callback, bool bCancel, int price)
	{
		m_Callback = callback;
		m_LabelMessage.text = strMessage;
		m_BtnCancel.SetActive(bCancel);
		m_PriceObj.SetActive(price >= 0);
		if (price >= 0) m_LabelPrice.text = price.ToString();
		gameObject.SetActive(true);
	}

	public void OnClickOk()
	{
		Close(true);
	}

	/// <summary>
	/// Also called every frame by UIRevival_Time once its time is up; only the first call finds a
	/// callback, and hiding the popup stops that timer.
	/// </summary>
	public void OnClickCancel()
	{
		Close(false);
	}

	// The callback is cleared and the popup hidden before the call, because callbacks often reopen
	// this same popup at once.
	void Close(bool isOk)
	{
		Callback callback = m_Callback;
		m_Callback = null;
		gameObject.SetActive(false);
		if (callback != null) callback(isOk);
	}
}
