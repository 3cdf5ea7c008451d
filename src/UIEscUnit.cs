using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Registers each enabled unit so the back key can find the open elements that close on it.
/// </summary>
public class UIEscUnit : MonoBehaviour
{
	public static List<UIEscUnit> ListEscControll = new List<UIEscUnit>();
	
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
		ListEscControll.Add(this);
	}
	
	void OnDisable()
	{
		ListEscControll.Remove(this);
	}
	
	public void Use()
	{
		// Triggers the same OnClick handler as tapping this object.
		gameObject.SendMessage("OnClick");
	}
}
