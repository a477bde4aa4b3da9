/*
 * Build button for one of the player ship's buildable defence slots: it shows how many premade
 * turrets remain and places one at the touch point on drag or release. CreateCaches asks every
 * live button to wait until the session and player ship exist, look up the slot's inventory item,
 * and instantiate up to maxCount inactive copies at the item's current level. SpawnBuildable
 * spends one inventory use, activates the first cached copy at the touch's world position in
 * PLACING_IN state, and OnPress switches it to ACTIVATED on release. Update redraws the count
 * label every frame from the cache size.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BuildDefenceButton : MonoBehaviour
{

    public UILabel countLabel;
    public UISprite background;

    /// <summary>
    /// Index into playerShip.buildables, limited to the three slots 0 to 2.
    /// </summary>
    [Range(0, 2)]
    public int slotID;

    private Inventory.InventoryItem.InventoryInfo defenceItemInfo;
    private PlayerShip playerShip;
    private Buildable currentTurret;
    private UIButton buttonComp;
    private BoxCollider _collider;

    /// <summary>
    /// Pool of inactive turrets; each placement removes its first entry, so the pool size is the
    /// number of placements left.
    /// </summary>
    BetterList<Buildable> buildableCache = new BetterList<Buildable>();

    /// <summary>
    /// Static so CreateCaches can reach every button; entries are added once per instance and
    /// removed when it is destroyed.
    /// </summary>
    static List<BuildDefenceButton> buttonList = new List<BuildDefenceButton>();

    void Awake()
    {
        if (!buttonList.Contains(this))
            buttonList.Add(this);

        _collider = GetComponent<BoxCollider>();
        buttonComp = GetComponent<UIButton>();
    }

    public static void CreateCaches()
    {
        for (int i = 0; i < buttonList.Count; i++)
        {
            buttonList[i].StartCacheBuild();
        }
    }

    public void StartCacheBuild()
    {
        StartCoroutine(WaitForSessionManager());
    }

    IEnumerator WaitForSessionManager()
    {
        // Also waits until no level is loading before it reads the ship and builds the cache.
        while (SessionManager.Instance == null || SessionManager.Instance.PlayerShip == null || Application.isLoadingLevel)
        {
            yield return null;
        }

        playerShip = SessionManager.Instance.PlayerShip;

        // An empty slot leaves the button disabled and unlabeled, and no cache is built.
        if (playerShip.buildables[slotID] == null)
        {
            countLabel.text = string.Empty;
            buttonComp.isEnabled = false;
            yield break;
        }

        var inventoryItemInfo = playerShip.GetInventory().GetItem(Inventory.ITEM_TYPE.BUILDABLE_DEFENCE, playerShip.buildables[slotID].name);

        // The cache is rebuilt only when the item is full (currentCount equals maxCount); a partly
        // used item keeps its current cache and button state.
        if (inventoryItemInfo != null && inventoryItemInfo.currentCount != inventoryItemInfo.maxCount)
        {
            yield break;
        }


        if (inventoryItemInfo == null || inventoryItemInfo.currentCount == 0)
        {
            buttonComp.isEnabled = false;

            if (countLabel != null)
                countLabel.text = string.Empty;
        }
        else
        {
            defenceItemInfo = inventoryItemInfo;

            buttonComp.defaultColor = Color.white;
            buttonComp.isEnabled = true;
            UpdateLabel();

            background.spriteName = "Icon_" + playerShip.buildables[slotID].name;
        }


        buildableCache.Clear();

        // The null check in the loop condition leaves the cache empty when the item is missing;
        // e.g. maxCount 3 gives three inactive copies, each set to currentLevel before
        // UpdateStats.
        for (int i = 0; inventoryItemInfo != null && i < inventoryItemInfo.maxCount; i++)
        {
            GameObject buildableObj = (GameObject)Instantiate(inventoryItemInfo.item);
            buildableObj.name = inventoryItemInfo.item.name;

            var upgradeInfo = buildableObj.GetComponent<UpgradeInfo>();

            upgradeInfo.currentLevel = inventoryItemInfo.currentLevel;

            Buildable buildableComp = buildableObj.GetComponent<Buildable>();
            buildableComp.UpdateStats();

            buildableObj.SetActive(false);

            buildableCache.Add(buildableComp);
        }
    }

    void OnEnable()
    {
    }

    void OnDestroy()
    {
        buttonList.Remove(this);
    }

    void Update()
    {
        UpdateLabel();
    }

    public void UpdateLabel()
    {
        if (defenceItemInfo != null)
        {
            countLabel.text = string.Empty;

            // One bar per cached turret, e.g. two left shows "||".
            for (int i = 0; i < buildableCache.size; i++)
            {
                countLabel.text += "|";
            }

            if (buildableCache.size == 0)
            {
                buttonComp.isEnabled = false;
                // An empty pool disables the button and shows a single space.
                countLabel.text = " ";
            }
            else if (!buttonComp.isEnabled)
            {
                buttonComp.isEnabled = true;
            }
        }
    }

    void OnPress(bool isPressed)
    {
        // Input is ignored while the game is paused at timeScale 0.
        if (Time.timeScale == 0f)
        {
            return;
        }


        if (!isPressed)
        {
            if (SessionManager.Instance.CurrentSessionState == SessionManager.GameState.Game_MainMenu)
            {
                return;
            }

            // A tap with no drag spawns here on release; after a drag has spawned one,
            // SpawnBuildable returns at once because currentTurret is already set.
            SpawnBuildable(slotID);
            SessionManager.Instance.CancelSlowMo();

            if (currentTurret != null)
            {
                currentTurret.SetState(Buildable.STATE.ACTIVATED);
            }

            UpdateLabel();

            // Clearing the reference lets the next press or drag spawn another turret.
            currentTurret = null;
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (!buttonComp.isEnabled)
        {
            return;
        }

        if (currentTurret == null)
        {
            // Spawns only once the touch has left this button's own collider or is over no UI
            // collider, so dragging starts placement away from the button.
            if (UICamera.Raycast(UICamera.currentTouch.pos))
            {
                if (UICamera.lastHit.collider != _collider)
                {
                    SpawnBuildable(slotID);
                }
            }
            else
            {
                SpawnBuildable(slotID);
            }
        }
    }

    private void SpawnBuildable(int slotID)
    {
        if (currentTurret != null)
            return;

        Vector2 pos = UICamera.currentTouch.pos;

        Inventory inv = playerShip.GetInventory();

        if (inv != null && defenceItemInfo != null && defenceItemInfo.item != null)
        {
            // The result of UseItem replaces defenceItemInfo; when it is null nothing spawns, and
            // later calls skip this branch.
            defenceItemInfo = inv.UseItem(Inventory.ITEM_TYPE.BUILDABLE_DEFENCE, defenceItemInfo.item.name);

            if (defenceItemInfo != null)
            {
                Vector3 posVec = SessionManager.Instance.MainCamera.ScreenToWorldPoint(pos);

                // Each successful UseItem takes the first pooled turret, keeping the pool and the
                // inventory count moving together.
                currentTurret = buildableCache[0];
                currentTurret.CachedGameObject.SetActive(true);
                currentTurret.CachedTransform.position = posVec;
                currentTurret.CachedTransform.rotation = Quaternion.identity;
                buildableCache.RemoveAt(0);

                if (currentTurret != null)
                {
                    currentTurret.SetState(Buildable.STATE.PLACING_IN);
                    // Records the ID of the touch that spawned the turret on the turret itself.
                    currentTurret.SetFingerID(UICamera.currentTouchID);
                }
            }
        }
    }
}
