/*
 * Fills the cash shop page for one tab: Init shows the page, destroys the old rows, clones one
 * UICashShopUnit row for each shop entry of the current tab type, and checks that tab's toggle.
 */
using UnityEngine;

public class UICashShop : MonoBehaviour {
	/// <summary>
	/// Member order is the index into m_Toggle, and member names are compared with
	/// ShopInfo.productType, so both must match this enum.
	/// </summary>
	public enum eType{
		Money,
		Stamina,
		Cash,
		Package,
	}
	public eType eShopType;
	public UIGrid m_Grid;
	public GameObject m_Template;

	public UIToggle[] m_Toggle;

	public void SetGridClear(){
		// Unity's Destroy takes effect at the end of the frame, so childCount stays the same while
		// this loop runs and every child is reached.
		if( m_Grid.transform.childCount > 0 ){
			for(int i = 0; i < m_Grid.transform.childCount;i++)
			{
				Destroy( m_Grid.transform.GetChild(i).gameObject );
			}				
		}
	}

	public void SetInit () {
		m_Template.SetActive(true);

		GameInfo.ShopInfo[] shopInfos = System.Array.FindAll(GameInfo.m_ShopInfoTable, delegate(GameInfo.ShopInfo obj) {
		    return  obj.productType == eShopType.ToString();
		});

		// The template is active while it is cloned and hidden afterwards, so only the clones show
		// in the grid.
		for(int i = 0; i < shopInfos.Length; i++){
			GameObject child = Instantiate(m_Template) as GameObject;
			child.transform.parent = m_Grid.transform;
			child.transform.localPosition = Vector3.zero;
			child.transform.localScale = Vector3.one;
			child.SetActive(true);
			UICashShopUnit script = child.GetComponent<UICashShopUnit>();
			script.Set(shopInfos[i]);
		}
		m_Template.SetActive(false);
		m_Grid.repositionNow = true;
		UIManager.Instance.UIGridResetPosition(m_Grid);
	}

	void OnDisable(){
		// When the page closes while the revival popup is up, that popup's timer is told to
		// continue.
		if(UIManager.PopupRevival.gameObject.activeInHierarchy == true){
			UIRevival_Time script_time = UIManager.PopupRevival.GetComponent<UIRevival_Time>();
			script_time.Continue();
		}
	}
	
	void Start () {

	}

	// Update is called once per frame
	void Update () {
	
	}

	public void Init(){
		gameObject.SetActive(true);
		SetGridClear();
		SetInit();
		SetToggle();
	}

	public void SetToggle(){
		for(int i = 0; i < m_Toggle.Length; i++){
			m_Toggle[i].isChecked = false;
		}
		m_Toggle[(int)eShopType].isChecked = true;
	}
}
