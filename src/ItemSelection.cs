using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This class stores all the buttons that gets created with some proportions that changes depending on the windows aswell as manages parametters of it, consider it a base class from which weapon and hull ItemSelection inherits
/// </summary>
public class ItemSelection : UIDragObject 
{
	public GameObject itemsGrid;
	public GameObject itemsSelectionArea;//useful to get dimmensions where the items selection will be
	public ItemChooser itemChooserBox;	
	public GameObject nextItemButton;
	public GameObject prevItemButton;
	
	public delegate void ItemSelectionChange();
	public event ItemSelectionChange OnItemSelectionChange;
	
	//class variables
	private Transform _itemsGridTransform;
	private GameObject currentItemSelected;//a reference to the Item that we are hovering or choose/clicked, the one that is showing its information in the right
	private List<GameObject> itemButtonCache = new List<GameObject>();

	private float origZ;//the grid original z, usefull to reset it bak when destroy stuff

	void Start () 
	{
		if(nextItemButton)
		{
			UIEventListener.Get(nextItemButton).onClick += new UIEventListener.VoidDelegate(SelectNextItem);
		}
		
		if(prevItemButton)
		{
			UIEventListener.Get(prevItemButton).onClick += new UIEventListener.VoidDelegate(SelectPrevItem);
		}

		// The grid depth is taken once at Start, so it reflects the layout before any buttons were
		// added.
		origZ = itemsGrid.transform.position.z;
	}
	
	void Update () 
	{
	}

	public void CreateItemButtons(UIButton buttonTemplate, string iconName, string itemName, int level)
	{
		currentItemSelected = null;

		if(buttonTemplate != null)
		{
			UISprite itemSprite = buttonTemplate.GetComponentInChildren<UISprite>();
			//set the part at the far point
			UIButton newItemButton = (UIButton)Instantiate(buttonTemplate, itemsGrid.transform.position, Quaternion.identity);
			if(newItemButton != null)
			{
				//set cos parent to the grid, with position zero
				newItemButton.transform.parent = itemsGrid.transform;
				newItemButton.transform.localPosition = Vector3.zero;
				
				//also set name so it can be checked for the owned parts
				newItemButton.name=itemName;
				
				//set the icon to the part, the icon is the actual model of the 3d model
				itemSprite = newItemButton.GetComponentInChildren<UISprite>();
				if(itemSprite != null)
				{
					//if the icon specified was not found we use an especial icon named Icon_Default
					if(itemSprite.atlas.GetSprite(iconName) != null)
					{
						itemSprite.spriteName = iconName;
					}
					else
					{
						// Falls back to "Icon_Default" when the atlas lacks the icon; that sprite
						// is expected to exist.
						itemSprite.spriteName = "Icon_Default";
					}
				}
				
				//update the part button level in the case that this part is seted as owned or set it to 1
				PartSelectionButton partSelectionButton = newItemButton.GetComponent<PartSelectionButton>();
				if(partSelectionButton)
				{
					partSelectionButton.UpdateLevelLabel(level);
				}
				
				//add the item to the grid and to the list as we will see
				UIEventListener.Get(newItemButton.gameObject).onClick += new UIEventListener.VoidDelegate(ItemSelectionPressed);
				itemButtonCache.Add(newItemButton.gameObject);
			}
		}			

		if(itemsGrid)
		{
			UIGrid grid = itemsGrid.GetComponent<UIGrid>();
			if(grid)
			{
				grid.Reposition();	
			}
		}
	}
	
	public void ClearButtons()
	{
		if(itemButtonCache.Count > 0)
		{
			foreach(GameObject itembutton in itemButtonCache)
			{
				if(itembutton != null)
				{
					// Removing the listener with a new delegate works because delegate equality
					// compares target and method.
					UIEventListener.Get(itembutton).onClick -= new UIEventListener.VoidDelegate(ItemSelectionPressed);
					
					//destroy object
					itembutton.transform.parent = null;
					NGUITools.Destroy(itembutton.gameObject);
				}
			}
		}
		
		itemButtonCache.Clear();
	}
	
	public void ItemSelectionPressed(GameObject go)
	{
		itemChooserBox.CurrentSelectedItem = go;
		currentItemSelected = go;
	}
	
	public void SelectNextItem(GameObject go)
	{
		// With nothing selected since the buttons were made, IndexOf gives -1 and Next picks index
		// 0; an empty cache throws.
		int index = itemButtonCache.IndexOf(currentItemSelected);
		
		if((index) == (itemButtonCache.Count-1))
		{
			index = itemButtonCache.Count-1;
		}
		else
		{
			index ++;
		}
		
		//assign this shop item to set the shop
		itemChooserBox.CurrentSelectedItem = itemButtonCache[index];
		currentItemSelected = itemButtonCache[index];
	}
	
	public void SetItemAtIndex(int index)
	{
		if(index < itemButtonCache.Count)
		{
			itemChooserBox.CurrentSelectedItem = itemButtonCache[index];
			currentItemSelected = itemButtonCache[index];
		}
	}
	
	public void SelectItemByName(string name)
	{
		foreach(GameObject go in itemButtonCache)
		{
			if(go.name == name)
			{
				itemChooserBox.CurrentSelectedItem = go;
				currentItemSelected = go;
				break;
			}
		}
	}
	
	public void SelectPrevItem(GameObject go)
	{
		int index = itemButtonCache.IndexOf(currentItemSelected);
		
		// A missing selection (-1) also clamps to the first item.
		if(index <= 0)
		{
			index = 0;
		}
		else
		{
			index --;
		}

		//assign this shop item to set the shop
		itemChooserBox.CurrentSelectedItem = itemButtonCache[index];
		currentItemSelected = itemButtonCache[index];
	}
	
	public void CalculateNextSelection()
	{
		if(currentItemSelected == null)
		{
			return;
		}
		
		BoxCollider collider = currentItemSelected.GetComponent<BoxCollider>();
		if(collider != null)
		{
			//distance from the widgets bordes as in the world space
			float width = collider.size.x;
			//Camera.current (beware this is only valid when rendering the scene view camera (!!!) as it is a global which gets updated whenever any camera renders!)
			Vector3 posSelectionBox = UICamera.currentCamera.WorldToScreenPoint(itemChooserBox.transform.position);
			//check the selection box distance to the item that is being hovered, ignore the cursor position
			Vector3 itemPos = UICamera.currentCamera.WorldToScreenPoint(currentItemSelected.transform.position);
			Vector3 distanceVector = itemPos - posSelectionBox;
			distanceVector.Normalize();//make sure is normalise
			float dot = Vector3.Dot(distanceVector, itemChooserBox.transform.right);//calculate dot to see what side we are
			
			// The step count is the screen distance measured in half button widths. For example,
			// 150 px with a width of 100 gives 3 steps, moved against the side given by the dot
			// sign.
			int steps = (int)(Vector3.Distance(posSelectionBox, itemPos) / (width/2));
			int index = itemButtonCache.IndexOf(currentItemSelected);
			index -= (int)Mathf.Sign(dot) * steps;
			//clamp it
			if(index <= 0)
			{
				index = 0;
			}
			else
			if(index > (itemButtonCache.Count-1))
			{
				index = itemButtonCache.Count-1;
			}
			
			itemChooserBox.CurrentSelectedItem = itemButtonCache[index];
			currentItemSelected = itemButtonCache[index];
		}
	}
}
