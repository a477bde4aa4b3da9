using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shop window for hulls. The equipped main weapon is reparented onto whichever hull is being
/// shown, so every path that moves a hull must also put the weapon back under the ship's weapon
/// holder.
/// </summary>
public class HullSelection : PartSelectionWindow
{
			
	private Transform attachWeapon;

	protected override void BuyWasSuccessfull (ShopManager.ShopList.ShopItem.Item shopItem)
	{		
		PlayerShip playerShip = SessionManager.Instance.PlayerShip;

		//destroy the owned item
		if(ownedItem)
		{
			Destroy(ownedItem);
		}
		
		//move player towards the part selection
		currentItemToShow.transform.parent = playerShip.partSlots.hullSlot;
		currentItemToShow.BroadcastMessage("ChangeMaterialTo", 1, SendMessageOptions.DontRequireReceiver);
		// Assumes the hull's weaponHolder has at least one child; GetChild(0) throws on an empty
		// holder.
		playerShip.partSlots.mainWeaponSlot = currentItemToShow.GetComponent<Hull>().weaponHolder.transform.GetChild(0);
		// The weapon holder found in ShowNewHull goes back under the ship before the purchase
		// finishes, otherwise it would stay attached to the shown hull's transform.
		attachWeapon.parent.parent = playerShip.mainWeaponHolder.transform;

		// The bought hull becomes the owned one and nothing is left on preview, so later calls to
		// TryToCancelPart will not destroy it.
		ownedItem = currentItemToShow;
		currentItemToShow = null;
		UpdateBankLabels();
		// Index 1 is the price of the first upgrade, since the item was just bought at level 0.
		UpdatePartCostLabel(shopItem.prizesPerUpgrade[1]);
		UpdateBuyButton(true);

		// Slots are refreshed one frame later so the reparenting above has taken effect before
		// PlayerShip.UpdateSlots reads it.
		StartCoroutine(WaitForFrameUpdate());
		StartCoroutine(UpdateInfoLabels(ownedItem.GetComponent<UpgradeInfo>(), 0, true));
	}

	protected override void UpgradeWasSuccesfull (ShopManager.Currency currency)
	{
		base.UpgradeWasSuccesfull (currency);
	}
	
	/// <summary>
	/// Waits for the end of the frame, then takes over any hull still on preview as the owned one
	/// before refreshing the ship slots.
	/// </summary>
	private IEnumerator WaitForFrameUpdate()
	{		
		yield return new WaitForEndOfFrame();
		
		PlayerShip playerShip = SessionManager.Instance.PlayerShip;
		if(currentItemToShow != null)
		{	
			currentItemToShow.transform.parent = playerShip.partSlots.hullSlot;
			Hull hullComponent = currentItemToShow.GetComponent<Hull>();
			// Guards a hull with no weapon holder; the slot is then left pointing at the previous
			// hull's weapon.
			if(hullComponent && hullComponent.weaponHolder && hullComponent.weaponHolder.transform)
			{
				playerShip.partSlots.mainWeaponSlot = hullComponent.weaponHolder.transform.GetChild(0);
			}
			attachWeapon.parent.parent = playerShip.mainWeaponHolder.transform;

			ownedItem = currentItemToShow;
			currentItemToShow = null;
		}
		
		
		SessionManager.Instance.PlayerShip.UpdateSlots();
		SessionManager.Instance.PlayerShip.Save();
	}
	
	/// <summary>
	/// Any part left mid-move from a previous visit is reset before the base setup runs.
	/// </summary>
	protected override void OnEnable ()
	{
		TryToCancelPart();
		base.OnEnable ();
	}

	protected override void OnDisable ()
	{	
		// Saving is switched off before the buttons are cleared and the preview is cancelled, so
		// the teardown is not written out.
		savingAllowed = false;
		ClearButtons();
		TryToCancelPart();
	}
	



	/// <summary>
	/// Pausing or quitting cancels the preview so an unbought hull is not left on the ship.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		TryToCancelPart();
	}

	void OnApplicationQuit()
	{
		TryToCancelPart();
	}

	/// <summary>
	/// Brings the ship back to its owned state: it snaps the owned hull home, puts the weapon back
	/// into the ship's slot and destroys the previewed hull only if it is not in the inventory.
	/// </summary>
	private void TryToCancelPart()
	{
		if(ownedItem != null)
		{
			PartMoveTo partMoveToComponent = ownedItem.GetComponent<PartMoveTo>();
			Destroy(partMoveToComponent);
			ownedItem.transform.localPosition = Vector3.zero;
		}
		
		if(attachWeapon && attachWeapon.childCount > 0)
		{
			Transform cachedMainWeaponT = attachWeapon.GetChild(0);
			PlayerShip playerShip = SessionManager.Instance.PlayerShip;

			if(playerShip.partSlots.mainWeaponSlot != null && playerShip.partSlots.mainWeaponSlot.parent != null)
			{
				playerShip.partSlots.mainWeaponSlot.parent.parent = playerShip.mainWeaponHolder.transform;
			}
			// The weapon is reset to a local zero pose, because it may have been left partway
			// along a hull's move path.
			cachedMainWeaponT.parent = playerShip.partSlots.mainWeaponSlot;
			
			cachedMainWeaponT.localPosition = Vector3.zero;
			cachedMainWeaponT.localRotation = Quaternion.identity;
		}
		
		if(currentItemToShow != null)
		{
			PlayerShip playerShip = SessionManager.Instance.PlayerShip;
			Inventory.InventoryItem.InventoryInfo inventoryInfo = playerShip.GetInventory().GetItem(partCategory, currentItemToShow.name);
			if(inventoryInfo == null)
				Destroy(currentItemToShow);
		}
	}
	
	public override void ShowItem (GameObject partButton) 
	{
		// Clicks are ignored until showClickTimer runs down, which stops overlapping move
		// animations from rapid clicks.
		if(showClickTimer > 0)
		{
			return;
		}
		
		showClickTimer = showClickThreshold;
		
		PlayerShip playerShip = SessionManager.Instance.PlayerShip;
		Inventory inventory = playerShip.GetInventory();

		if(selectedPartSlot != null)	
		{
			if(selectedPartSlot.childCount != 0)
			{
				ownedItem = selectedPartSlot.GetChild(0).gameObject;
			}

			// Only the PLANETARY_GUARD faction list is read. If the button name is not in that
			// list, currentShopItem is null and the lookups below throw.
			ShopManager.ShopList.ShopItem.Item currentShopItem = SingletonMonoBehaviour<ShopManager>.singleton.GetItemFromGategory(MissionFaction.PLANETARY_GUARD, partCategory, partButton.name);
			Inventory.InventoryItem.InventoryInfo currIteminInventory = inventory.GetItem(partCategory, partButton.name);
			ShopManager.Currency upgradePrice = currentShopItem.prizesPerUpgrade[0];
			UpgradeInfo iteminfo = null;

			//trying to display the same part that is on the player ship now
			if(ownedItem != null && ownedItem.name.CompareTo(partButton.name) == 0)
			{
				//check if the part is moving, if it is stop it
				PartMoveTo partToMove = ownedItem.GetComponent<PartMoveTo>();
				if(partToMove != null)
				{
					partToMove.OnMoveToEndedDelegate -= PartOnMove;
					partToMove.StopMoving();
				}

				PartMoveToParent partToMoveToParent = ownedItem.GetComponent<PartMoveToParent>();
				if(partToMoveToParent != null)
				{
					partToMoveToParent.OnMoveToParentEndedDelegate -= UpdateSlots;
					partToMoveToParent.StopMoving();
				}

				//make sure we are not using any other part and cancel this one
				TryToCancelPart();

				//updating level
				//when we have the item already selected (the one we are going to use) we need to show that one level higher and book to buy the upgrade
				//the upgrade prize is the upgrade version we are seeing price upgrade price if we havent got it yet price if the upgrade is already owned
				int targetLevelIndex = currIteminInventory.currentLevel;
				// The level is clamped at 4, which is treated as max. For example, level 2 shows
				// the price at index 3, and level 4 stays at 4 with no cost shown.
				// currIteminInventory is dereferenced here before the later null check.
				if(currIteminInventory.currentLevel > 4)
				{
					targetLevelIndex = currIteminInventory.currentLevel = 4;
				}
				else //clamp sure the level is not too max
				if(currIteminInventory.currentLevel < 4)
				{
					targetLevelIndex = currIteminInventory.currentLevel+1;
				}
				
				upgradePrice = currentShopItem.prizesPerUpgrade[targetLevelIndex];

				//upgrade prize, if the part has alredy the full level then show it as with the price of being owned
				if(currIteminInventory != null && currIteminInventory.currentLevel >= 4)
				{
					UpdatePartCostLabel(null);
				}
				else
				{
					UpdatePartCostLabel(upgradePrice);
				}
				
				UpdateDescLabels(currentShopItem.item.name, currentShopItem.desc, currIteminInventory != null ? currIteminInventory.currentLevel.ToString() : "1");
				// Stopping by name only affects coroutines that were started by name; a fill started
				// from an IEnumerator stops itself once the one below starts.
				StopCoroutine("UpdateInfoLabels");
				iteminfo = currIteminInventory != null ? currIteminInventory.item.GetComponent<UpgradeInfo>() : currentShopItem.item.GetComponent<UpgradeInfo>();
				StartCoroutine(UpdateInfoLabels(iteminfo, currIteminInventory != null ? currIteminInventory.currentLevel : 0, currIteminInventory != null ? true : false));
				UpdateBuyButton(true);
				return;
			}
			
			//here its the case just by selecting move the item from the current to the one we are selecting mentaining the default color
			buyButton.GetComponent<Collider>().enabled = false;
			//this part is in owned inventory
			if(currIteminInventory != null)
			{
				StopAllCoroutines();
				if(ownedItem != null)
				{
					//when the player doesn't have weapons equiped, we get an error here, let's prevent this
					if(playerShip.partSlots.mainWeaponSlot)
					{
						// The weapon is parented to the leaving hull so it flies away with it;
						// ShowNewHull moves it to the new hull later.
						playerShip.partSlots.mainWeaponSlot.parent.parent = ownedItem.transform;//we need to set the weapon parent also so it moves in this case, since the weapon was moved to the old part
					}

					//check if the parts are moving, if it is the case stop the move
					PartMoveTo partToMove = ownedItem.GetComponent<PartMoveTo>();
					if(partToMove != null)
					{
						partToMove.OnMoveToEndedDelegate -= PartOnMove;
						partToMove.StopMoving();
					}
					
					PartMoveToParent partToMoveToParent = ownedItem.GetComponent<PartMoveToParent>();
					if(partToMoveToParent != null)
					{
						partToMoveToParent.OnMoveToParentEndedDelegate -= UpdateSlots;
						partToMoveToParent.StopMoving();
					}
					
					PartRemoveAndDestroy newPartToRemove = ownedItem.AddComponent<PartRemoveAndDestroy>();
					ownedItem.transform.parent = null;
					newPartToRemove.OnPartMoveEndedDelegate += MoveAndDelete;
					// The old hull flies to a point 10 units in front of the slot, and
					// MoveAndDelete fires when it arrives.
					newPartToRemove.StartRemove(ownedItem.transform.position, selectedPartSlot.position + selectedPartSlot.forward * 10);
				}
				
				//we have an item in the shop that we must move and remove
				if(currentItemToShow)
				{
					PartRemoveAndDestroy partToRemove = currentItemToShow.GetComponent<PartRemoveAndDestroy>();
					if(partToRemove != null)
					{
						partToRemove.OnPartMoveEndedDelegate -= MoveAndDelete;
						partToRemove.StopRemove();
					}
					
					// Any earlier removal is stopped first so a single PartRemoveAndDestroy drives
					// the exit, then a new one is added.
					partToRemove = currentItemToShow.AddComponent<PartRemoveAndDestroy>();
					partToRemove.StartRemove(currentItemToShow.transform.position, selectedPartSlot.position + selectedPartSlot.forward * 10);
					partToRemove.OnPartMoveEndedDelegate += MoveAndDelete;
				}				
				
				currentItemToShow = (GameObject)Instantiate(currIteminInventory.item);
				currentItemToShow.name = currIteminInventory.item.name;
				currentItemToShow.transform.position = selectedPartSlot.position + selectedPartSlot.forward * 10;
				currentItemToShow.transform.parent = selectedPartSlot;	
				currentItemToShow.transform.localRotation = Quaternion.identity;
				// It is parented to the slot only to take its rotation, then handed to hullSlot,
				// so ShowNewHull's reparent branch runs for owned hulls.
				currentItemToShow.transform.parent = playerShip.partSlots.hullSlot;
				
				//Upgrade prize
				//if bought we should see now the next upgrade
				if((currIteminInventory.currentLevel + 1) < currentShopItem.prizesPerUpgrade.Length)
				{
					upgradePrice = currentShopItem.prizesPerUpgrade[currIteminInventory.currentLevel + 1];
				}
				
				UpdateBuyButton(true);
			}
			//the item is not in inventory, we must buy it
			else
			{
				//before starting to move the new part we must move the one that we are seeing to the right point
				if(ownedItem != null)
				{
					//move to center
					PartMoveTo partToMove = ownedItem.GetComponent<PartMoveTo>();
					if(partToMove != null)
					{
						partToMove.OnMoveToEndedDelegate -= PartOnMove;
						partToMove.StopMoving();
					}
					
					PartMoveToParent partToMoveToParent = ownedItem.GetComponent<PartMoveToParent>();
					if(partToMoveToParent != null)
					{
						partToMoveToParent.StopMoving();
						partToMoveToParent.OnMoveToParentEndedDelegate -= UpdateSlots;
					}
					
					//restore weapon parent in the old part, move with the part
					if(playerShip.partSlots.mainWeaponSlot != null && playerShip.partSlots.mainWeaponSlot.parent != null) 
					{
						playerShip.partSlots.mainWeaponSlot.parent.parent = ownedItem.transform;
					}
					
					//as move also the weapon
					
					partToMove = ownedItem.AddComponent<PartMoveTo>();
					partToMove.StartMoving(partToMove.transform.position, selectedPartSlot.position + selectedPartSlot.forward * 10);
					partToMove.OnMoveToEndedDelegate += PartOnMove;
				}
				
				//destroy the current shop item because we are seeing another one
				if(currentItemToShow != null)
				{
					PartMoveTo partToMove = currentItemToShow.GetComponent<PartMoveTo>();
					if(partToMove)
					{
						partToMove.StopMoving();
					}
					else
					{
						PartRemoveAndDestroy partToRemove = currentItemToShow.GetComponent<PartRemoveAndDestroy>();
						if(partToRemove != null)
						{
							partToRemove.OnPartMoveEndedDelegate -= MoveAndDelete;
							partToRemove.StopRemove();
						}
					}

					PartRemoveAndDestroy newPartToRemove = currentItemToShow.AddComponent<PartRemoveAndDestroy>();
					newPartToRemove.OnPartMoveEndedDelegate += MoveAndDelete;
					newPartToRemove.StartRemove(currentItemToShow.transform.position, selectedPartSlot.position + selectedPartSlot.forward * 10);
				}				
				
				currentItemToShow = (GameObject)Instantiate(currentShopItem.item);
				currentItemToShow.name = currentShopItem.item.name;
				currentItemToShow.transform.position = selectedPartSlot.position + selectedPartSlot.forward * 10;
				// The localRotation is set without a parent, so here it acts the same as setting
				// the world rotation.
				currentItemToShow.transform.localRotation = selectedPartSlot.rotation;
				
				SwitchMaterial[] materials = currentItemToShow.GetComponentsInChildren<SwitchMaterial>();
				for(int i = 0; i < materials.Length; i++)
				{
					// Material 0 is used for hulls not yet bought; BuyWasSuccessfull switches to
					// 1.
					materials[i].ChangeMaterialTo(0);
				}
				
				UpdateBuyButton(false);
			}
			
			UpdatePartCostLabel(upgradePrice);

			//update description and info labels
			UpdateDescLabels(currentShopItem.item.name, currentShopItem.desc, currIteminInventory != null ? currIteminInventory.currentLevel.ToString() : "1");

			//load the info from the next weapon, this update is almost always different from the actual inventory weapon
			StopCoroutine("UpdateInfoLabels");
			iteminfo = currIteminInventory != null ? currIteminInventory.item.GetComponent<UpgradeInfo>() : currentShopItem.item.GetComponent<UpgradeInfo>();
			
			// The maximum here comes from UpgradeInfo.MaxLevel, not the fixed 4 used above.
			if(currIteminInventory != null && currIteminInventory.currentLevel >= iteminfo.MaxLevel())
			{
				UpdatePartCostLabel(null);
			}
			
			StartCoroutine(UpdateInfoLabels(iteminfo, currIteminInventory != null ? currIteminInventory.currentLevel : 0, currIteminInventory != null ? true : false));
		}
	}
	
	private void ShowInventoryHull()
	{

	}

	//TRIGGERED WHEN THE OLD PART (LEAVING)
	private void PartOnMove(PartMoveTo partToMove)
	{
		partToMove.OnMoveToEndedDelegate -= PartOnMove;

		ShowNewHull();
	}
	
	//FOR THE NEW PART (ARRIVING)
	private void MoveAndDelete(PartRemoveAndDestroy p)
	{
		p.OnPartMoveEndedDelegate -= MoveAndDelete;

		ShowNewHull();
	}
	
	/// <summary>
	/// Runs when the leaving or removed part finishes moving. It puts the ship's weapon onto the
	/// new hull, then either glides an unowned preview into the slot or reparents an owned hull.
	/// </summary>
	private void ShowNewHull()
	{
		// Both the leaving and the removed part may trigger this; after the first call the preview
		// can already be gone.
		if(currentItemToShow == null)
		{
			return;
		}

		attachWeapon = currentItemToShow.GetComponent<Hull>().weaponHolder.transform.GetChild(0);
		PlayerShip playerShip = SessionManager.Instance.PlayerShip;
		playerShip.mainWeapon.transform.parent = attachWeapon;
		playerShip.mainWeapon.transform.localPosition = Vector3.zero;
		playerShip.mainWeapon.transform.localRotation = Quaternion.identity;

		//it can be null when we remove the inventory item and update slots
		if(currentItemToShow.transform.parent == null)
			{
				PartMoveTo partToMove = currentItemToShow.GetComponent<PartMoveTo>();
				if(partToMove == null)
				{
					PartMoveTo newpartToMove = currentItemToShow.AddComponent<PartMoveTo>();
					newpartToMove.StartMoving(currentItemToShow.transform.position, selectedPartSlot.position);	
					
					//at the end of the moving we have to do some ending things
					newpartToMove.OnMoveToEndedDelegate += EnableBuyButton;
				}
				else
				{
					// A PartMoveTo that is already running just gets the buy button callback
					// added, instead of a second mover being created.
					partToMove.OnMoveToEndedDelegate += EnableBuyButton;
				}
			}
			
			else
			//bought part, reparent it
			{
				PartMoveToParent partToMove = currentItemToShow.GetComponent<PartMoveToParent>();
				if(partToMove == null)
				{
					PartMoveToParent newPartToMove = currentItemToShow.AddComponent<PartMoveToParent>();
					newPartToMove.StartMoving(selectedPartSlot);

					//at the end of the moving we have to do some ending things
					newPartToMove.OnMoveToParentEndedDelegate += UpdateSlots;
				}
			}
	}

	private void EnableBuyButton(PartMoveTo partToMove)
	{
		buyButton.GetComponent<Collider>().enabled = true;
		partToMove.OnMoveToEndedDelegate -= EnableBuyButton;
	}

	private void UpdateSlots(PartMoveToParent p)
	{
		p.OnMoveToParentEndedDelegate -= UpdateSlots;
		
		// A coroutine cannot start on an inactive object, so the slots are updated right away in
		// that case.
		if(gameObject.activeInHierarchy)
		{
			StartCoroutine(WaitForFrameUpdate());
		}
		else
		{
			SessionManager.Instance.PlayerShip.UpdateSlots();
		}

		buyButton.GetComponent<Collider>().enabled = true;
	}
	
	private void OnPartRemove()
	{

	}
}
