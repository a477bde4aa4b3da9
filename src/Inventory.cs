/*
 * Holds the player's items grouped by ITEM_TYPE. Each group is an array of slots holding a prefab,
 * counts, a consumable flag and an upgrade level. Most lookups scan items for the first group of
 * the requested category and then match slots by the prefab's object name, so later groups of the
 * same category are never searched. PushInventory registers or refills a slot, AddItem and UseItem
 * raise or spend counts, ResetConsumable refills, CreateItem instantiates a stocked item with its
 * stored level, and UpdateInventoryItem copies a changed level back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Inventory : MonoBehaviour
{
	public enum ITEM_TYPE
	{
		MAIN_WEAPON,
		SECONDARY_WEAPON,
		BUILDABLE_DEFENCE,
		ARMOR,
		ENGINE,
		SPECIAL_WEAPON,
		HULL,
		NONE
	}

	[Serializable]
	public class InventoryItem
	{
		[Serializable]
		public class InventoryInfo
		{
			public GameObject item;

			public int maxCount;

			public int currentCount;

			public bool consumable;

			public int currentLevel;
		}

		public Inventory.ITEM_TYPE category;

		public Inventory.InventoryItem.InventoryInfo[] inventory;
	}

	public MissionFaction tier;

	public List<Inventory.InventoryItem> items = new List<Inventory.InventoryItem>();

	/// <summary>
	/// Returns a new instance of the first slot in the category whose prefab name equals name and
	/// whose count is above zero, or null. The count is not spent here; UseItem does that. The
	/// prefab must carry UpgradeInfo, because its level is written without a null check.
	/// </summary>
	public GameObject CreateItem(Inventory.ITEM_TYPE category, string name)
	{
		foreach (Inventory.InventoryItem inventoryItem in this.items)
		{
			if (inventoryItem.category == category)
			{
				Inventory.InventoryItem.InventoryInfo[] inventory = inventoryItem.inventory;
				for (int i = 0; i < inventory.Length; i++)
				{
					Inventory.InventoryItem.InventoryInfo inventoryInfo = inventory[i];
					if (inventoryInfo.item != null)
					{
						if (inventoryInfo.currentCount > 0 && inventoryInfo.item.name.CompareTo(name) == 0)
						{
							GameObject itemObject = UnityEngine.Object.Instantiate(inventoryInfo.item) as GameObject;
							// Instantiate appends "(Clone)" to the name, so the prefab name is
							// restored to let later name lookups such as UpdateInventoryItem find
							// this slot.
							itemObject.name = inventoryInfo.item.name;
							UpgradeInfo upgradeInfo = itemObject.GetComponent<UpgradeInfo>();
							upgradeInfo.currentLevel = inventoryInfo.currentLevel;
							return itemObject;
						}
					}
				}
				break;
			}
		}
		return null;
	}

	/// <summary>
	/// Unlike CreateItem, the count is ignored, so a slot with zero left is still returned; null
	/// slots and slots without a prefab are skipped.
	/// </summary>
	public Inventory.InventoryItem.InventoryInfo GetItem(Inventory.ITEM_TYPE category, string name)
	{
		foreach (Inventory.InventoryItem inventoryItem in this.items)
		{
			if (inventoryItem.category == category)
			{
				Inventory.InventoryItem.InventoryInfo[] inventory = inventoryItem.inventory;
				for (int i = 0; i < inventory.Length; i++)
				{
					Inventory.InventoryItem.InventoryInfo inventoryInfo = inventory[i];
					if (inventoryInfo != null)
					{
						if (inventoryInfo.item != null)
						{
							if (inventoryInfo.item.name.CompareTo(name) == 0)
							{
								return inventoryInfo;
							}
						}
					}
				}
				break;
			}
		}
		return null;
	}

	public List<Inventory.InventoryItem> GetItems(Inventory.ITEM_TYPE type)
	{
		List<Inventory.InventoryItem> list = new List<Inventory.InventoryItem>();
		return list;
	}

	/// <summary>
	/// Returns the first matching group's slots in array order, null entries included; an unknown
	/// category gives an empty list.
	/// </summary>
	public List<Inventory.InventoryItem.InventoryInfo> GetCategory(Inventory.ITEM_TYPE category)
	{
		List<Inventory.InventoryItem.InventoryInfo> list = new List<Inventory.InventoryItem.InventoryInfo>();
		foreach (Inventory.InventoryItem inventoryItem in this.items)
		{
			if (inventoryItem.category == category)
			{
				Inventory.InventoryItem.InventoryInfo[] inventory = inventoryItem.inventory;
				for (int i = 0; i < inventory.Length; i++)
				{
					Inventory.InventoryItem.InventoryInfo item = inventory[i];
					list.Add(item);
				}
				break;
			}
		}
		return list;
	}

	/// <summary>
	/// Fills every slot whose item is null, across all groups of partCategory rather than just the
	/// first, with the same item.
	/// </summary>
	public void UpdateFreeSlot(Inventory.ITEM_TYPE partCategory, string name, GameObject item)
	{
		foreach (Inventory.InventoryItem inventoryItem in this.items)
		{
			if (inventoryItem.category == partCategory)
			{
				Inventory.InventoryItem.InventoryInfo[] inventory = inventoryItem.inventory;
				for (int i = 0; i < inventory.Length; i++)
				{
					Inventory.InventoryItem.InventoryInfo inventoryInfo = inventory[i];
					if (inventoryInfo.item == null)
					{
						inventoryInfo.item = item;
					}
				}
			}
		}
	}

	/// <summary>
	/// Raises the count by one and caps it at maxCount: a count of 3 with a max of 3 stays 3.
	/// Unknown names are ignored.
	/// </summary>
	public void AddItem(Inventory.ITEM_TYPE type, string name)
	{
		Inventory.InventoryItem.InventoryInfo item = this.GetItem(type, name);
		if (item != null)
		{
			item.currentCount++;
			if (item.currentCount > item.maxCount)
			{
				item.currentCount = item.maxCount;
			}
		}
	}

	/// <summary>
	/// In the first group of type, every slot already holding a prefab named like _item is refilled
	/// to maxCount and takes the new consumable flag. If none matches, the array grows by one full
	/// slot. When no group of type exists, nothing is added.
	/// </summary>
	public void PushInventory(Inventory.ITEM_TYPE type, GameObject _item, int maxCount, bool isConsumable)
	{
		bool appendSlot = false;
		foreach (Inventory.InventoryItem inventoryItem in this.items)
		{
			if (inventoryItem.category == type)
			{
				appendSlot = true;
				Inventory.InventoryItem.InventoryInfo[] inventory = inventoryItem.inventory;
				for (int i = 0; i < inventory.Length; i++)
				{
					Inventory.InventoryItem.InventoryInfo inventoryInfo = inventory[i];
					if (inventoryInfo != null)
					{
						if (inventoryInfo.item != null)
						{
							if (inventoryInfo.item.name.CompareTo(_item.name) == 0)
							{
								inventoryInfo.maxCount = maxCount;
								inventoryInfo.currentCount = maxCount;
								inventoryInfo.consumable = isConsumable;
								appendSlot = false;
							}
						}
					}
				}
				// appendSlot is set on finding the group and cleared by any name match, so a slot
				// is appended only when the name is absent.
				if (appendSlot)
				{
					Inventory.InventoryItem.InventoryInfo[] grownInventory = new Inventory.InventoryItem.InventoryInfo[inventory.Length + 1];
					inventory.CopyTo(grownInventory, 0);
					grownInventory[grownInventory.Length - 1] = new Inventory.InventoryItem.InventoryInfo();
					grownInventory[grownInventory.Length - 1].item = _item;
					grownInventory[grownInventory.Length - 1].maxCount = maxCount;
					grownInventory[grownInventory.Length - 1].currentCount = maxCount;
					grownInventory[grownInventory.Length - 1].consumable = isConsumable;
					// The group's array is replaced, so any array read earlier from
					// inventoryItem.inventory keeps its old length.
					inventoryItem.inventory = new Inventory.InventoryItem.InventoryInfo[grownInventory.Length];
					grownInventory.CopyTo(inventoryItem.inventory, 0);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Returns the slot while its count is positive and decrements only consumables, so a
	/// non-consumable with a count above zero can be used repeatedly; otherwise returns null.
	/// </summary>
	public Inventory.InventoryItem.InventoryInfo UseItem(Inventory.ITEM_TYPE category, string name)
	{
		Inventory.InventoryItem.InventoryInfo item = this.GetItem(category, name);
		if (item != null && item.currentCount > 0)
		{
			if (item.consumable)
			{
				item.currentCount--;
			}
			return item;
		}
		return null;
	}

	/// <summary>
	/// Refills a consumable slot to maxCount; non-consumables and unknown names are left unchanged.
	/// </summary>
	public void ResetConsumable(Inventory.ITEM_TYPE category, string name)
	{
		Inventory.InventoryItem.InventoryInfo item = this.GetItem(category, name);
		if (item != null && item.consumable)
		{
			item.currentCount = item.maxCount;
		}
	}

	/// <summary>
	/// The slot is found by the instance's name, so the instance must still carry the prefab name
	/// that CreateItem gives it. The level is copied back only when UpgradeInfo is present.
	/// </summary>
	public void UpdateInventoryItem(Inventory.ITEM_TYPE category, GameObject inventoryItem)
	{
		Inventory.InventoryItem.InventoryInfo item = this.GetItem(category, inventoryItem.name);
		if (item != null)
		{
			UpgradeInfo upgradeInfo = inventoryItem.GetComponent<UpgradeInfo>();
			if (upgradeInfo != null)
			{
				item.currentLevel = upgradeInfo.currentLevel;
			}
		}
	}
}
