/*
 * Resets the attached UIToggle to unchecked. Start is also called from OnEnable, so every enable
 * clears the toggle, not only the first start.
 */
using UnityEngine;

public class HangarSelection : MonoBehaviour {

	public Inventory.ITEM_TYPE itemCategory;
	public MainMenuCamera.TargetPoint cameraLookAtPoint;
	public PartSelectionWindow partSelectionWindow;
	private UIToggle checkBoxComp;
	
	// Use this for initialization
	void Start () 
	{
		checkBoxComp = GetComponent<UIToggle>();
		
		if(checkBoxComp!=null)
		{
			checkBoxComp.value = false;
		}
	}
	void OnEnable()
	{
		Start();
	}
	void OnActivatePartSelection(bool b)
	{
	}
	void OnActivateMap(bool b)
	{
	}
}
