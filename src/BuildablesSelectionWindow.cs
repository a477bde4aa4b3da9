/*
 * A PartSelectionWindow subclass whose own methods all have empty bodies, so it adds no behaviour
 * of its own.
 */
using UnityEngine;

public class BuildablesSelectionWindow : PartSelectionWindow {


	void Awake () {
	
	}

    void DisableEquipButtons(bool b)
    {
        
    }

    void UpdateSlotIcons()
    {
        
    }

    void SuccessfullBuy(ShopManager.Currency currency)
    {
    }

    void SetSlotOne(GameObject go)
    {
        
    }

    void SetSloTwo(GameObject go)
    {
        
    }

    void SetSlotThree(GameObject go)
    {
        
    }

}
