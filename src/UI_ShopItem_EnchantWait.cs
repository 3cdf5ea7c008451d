/*
 * Disabling this wait overlay starts the enchant panel's result coroutine through EnchantUIResult.
 */
using UnityEngine;

public class UI_ShopItem_EnchantWait : MonoBehaviour {
	
	public UI_ShopItem_Enchant m_UI_ShopItem_Enchant;
	
	void Start ()
	{
	}
	
	void Update () 
	{
	}

	void OnDisable()
	{
		m_UI_ShopItem_Enchant.EnchantUIResult();
	}
}
