/*
 * Drives the button that deploys the player ship's special weapon. Start waits until a UI camera
 * and a player ship exist, then clones iconSprite into a hidden animation icon. Update keeps the
 * ship reference current and calls UpdateIcon. UpdateIcon enables the button and plays a pickup
 * animation when the ship gains a special, and disables the button and restores the default icon
 * once the special is gone. Dragging off the button spawns a special that follows the touch in the
 * world. Releasing activates it, clears the ship's special and records that the player used one.
 * On the main menu, OnEnable and UpdateIcon return early.
 */
using UnityEngine;
using System.Collections;

public class ShootSpecialButton : MonoBehaviour
{
    public UISprite iconSprite;
    public UIButton targetButton;
    /// <summary>
    /// Awake overwrites this with the object's own BoxCollider. It is toggled to enable the button
    /// and compared against drag raycasts.
    /// </summary>
    public BoxCollider _collider;

    private SpecialWeapon currentSpecial;
    private PlayerShip playerShip;
    UISprite animationIcon;
    bool isAnimationRunning = false;
    #region Unity events

    void Awake()
    {
        _collider = GetComponent<BoxCollider>();
    }

    IEnumerator Start()
    {
        // Polls once per frame until both the UI camera and the ship exist; the code after this
        // uses both.
        while (UICamera .current == null  || SessionManager.Instance.PlayerShip == null )
        {
            yield return null;
        }
        playerShip = SessionManager.Instance.PlayerShip;

        // The clone is made only while none exists, so later runs of Start reuse it.
        if (animationIcon == null)
            animationIcon = UnityEngine.Object.Instantiate(iconSprite) as UISprite;

        // The clone is parented under the UI camera and hidden until a pickup. It takes
        // iconSprite's local scale, though ShowPickupItem rescales it from zero.
        animationIcon.cachedTransform.parent = UICamera.current.transform;
        animationIcon.cachedGameObject.SetActive(false);
        animationIcon.transform.localScale = iconSprite.transform.localScale;
        UpdateIcon();
    }

	void OnDisable()
	{
		// Only the reference is dropped; a special already spawned is not destroyed here.
		currentSpecial = null;
        if(animationIcon != null && animationIcon.cachedGameObject != null && animationIcon.cachedGameObject.activeSelf)
             animationIcon.cachedGameObject.SetActive(false);
	}

	void OnEnable()
	{

        if (SessionManager.Instance != null)
            if (SessionManager.Instance.startingState == SessionManager.GameState.Game_MainMenu)
                //we are on the main menu, dont activate the special in this case
                return;

        // Start is run again as a coroutine on each enable to fetch the ship and set up the clone.
        StartCoroutine(Start());
        // The button begins disabled; UpdateIcon enables it once the ship has a special.
        DisableTargetButton(false);
        if (animationIcon != null && animationIcon.cachedGameObject != null && animationIcon.cachedGameObject.activeSelf)
            animationIcon.cachedGameObject.SetActive(false);
    }

    #endregion

    #region Private

    void SpawnSpecial()
    {
        // Without a ship, neither drag nor release can create a special.
        if (playerShip == null)
            return;

        // At most one special exists at a time. It appears at the ship in the PLACING_IN state and
        // is tied to the current touch ID.
        if (currentSpecial == null && playerShip.specialWeapon)
        {
            currentSpecial = (SpecialWeapon)UnityEngine.Object.Instantiate(playerShip.specialWeapon, playerShip.CachedTransform.position, Quaternion.identity);

            if (currentSpecial)
            {
                currentSpecial.SetState(Buildable.STATE.PLACING_IN);
                currentSpecial.SetFingerID(UICamera.currentTouchID);
            }
        }
    }

    /// <summary>
    /// Despite the name, passing true turns the collider on and false turns it off. The colours are
    /// reset either way, and nothing happens without a targetButton.
    /// </summary>
    void DisableTargetButton(bool enable)
    {
        if (targetButton != null)
        {
            _collider.enabled = enable;
            targetButton.defaultColor = Color.white;
            targetButton.disabledColor = Color.gray;
        }
    }

    void Update()
    {
        if (playerShip == null && SessionManager.Instance != null)
            playerShip = SessionManager.Instance.PlayerShip;

        UpdateIcon();
    }

    /// <summary>
    /// Only the release acts. SpawnSpecial ensures an instance exists even if no drag created one.
    /// </summary>
    protected void OnPress(bool isPressed)
    {
        if (isPressed == true)
            return;

        if (SessionManager.Instance != null && playerShip != null && playerShip.specialWeapon != null)
        {

            SpawnSpecial();
            // Clearing the ship's special makes UpdateIcon take its second branch and restore the
            // default icon.
            playerShip.specialWeapon = null;
            SessionManager.Instance.didPlayerUsedSpecial = true;
            currentSpecial.SetState(Buildable.STATE.ACTIVATED);
            currentSpecial = null;
            UpdateIcon();
        }

    }

    public void ShowIcon(bool show)
    {
        if (iconSprite)
        {
            iconSprite.gameObject.SetActive(show);
        }
    }

    public void UpdateIcon()
    {
        if (SessionManager.Instance != null)
            if (SessionManager.Instance.startingState == SessionManager.GameState.Game_MainMenu)
                //we are on the main menu, dont activate the special in this case
                return;

        // Each branch is gated on the button's current enabled state, so each one runs when that
        // state flips rather than on every Update.
        if (iconSprite != null && playerShip != null && playerShip.specialWeapon != null && targetButton != null && !targetButton.isEnabled)
        {
            // The sprite name is "Icon_" plus the weapon object's name, so the atlas needs a
            // sprite with exactly that name.
            iconSprite.spriteName = "Icon_" + playerShip.specialWeapon.name;
            //has special, show it , it will only activate the button for me, but wont show 
            //the icon, need special code for this
            DisableTargetButton(true);
            StartCoroutine(ShowPickupItem());
        }
        else if (iconSprite && playerShip != null && playerShip.specialWeapon == null && targetButton.isEnabled == true)
        {
            iconSprite.spriteName = "Icon_Special";
            DisableTargetButton(false);
        }
    }

    IEnumerator ShowPickupItem()
    {
        // Integer division; for example, an 800x480 screen gives (400, 240).
        Vector2 vScreenCenter = new Vector2(Screen.width / 2, Screen.height / 2);

        if (animationIcon != null)
        {
            // The animation places the clone at screen centre and grows it from zero to the icon's
            // scale over 0.15 s. It then holds for 0.5 s, flies to the button icon over 0.25 s and
            // hides.
            animationIcon.transform.position = UICamera.currentCamera .ScreenToWorldPoint(vScreenCenter);
            animationIcon.spriteName = iconSprite.spriteName;
            animationIcon.cachedGameObject.SetActive(true);
        }
        else
        {
            yield break;
        }
        
        animationIcon.cachedTransform.localScale = Vector3.zero ;
        
        float lerpPosition = 0f;
        while (lerpPosition < 1f)
        {
            // At 60 fps this step reaches 1 in about nine frames.
            lerpPosition += Time.deltaTime / 0.15f;
            animationIcon.cachedTransform.localScale = MathS.Vector3Lerp(Vector3.zero , iconSprite.cachedTransform.localScale , lerpPosition);
            
            yield return new WaitForEndOfFrame();
        }
        
        lerpPosition = 0f;
        yield return new WaitForSeconds(0.5f);
        // The start point is read after the pause, from where the clone sits at screen centre.
        Vector3 vStartPosition = animationIcon.cachedTransform.position;
        
        while (lerpPosition < 1f)
        {
            lerpPosition += Time.deltaTime / 0.25f;
            animationIcon.cachedTransform.position = MathS.Vector3Lerp(vStartPosition , iconSprite.cachedTransform.position , lerpPosition);

            yield return new WaitForEndOfFrame();
        }
        animationIcon.cachedGameObject.SetActive(false ) ;
    }

    void OnDrag(Vector2 delta)
    {

        // A special is spawned once the touch leaves this button's collider or hits no UI collider
        // at all. A drag that stays on the button spawns nothing.
        if (currentSpecial == null)
        {
            if (UICamera.Raycast(UICamera.currentTouch.pos))
            {
                if (UICamera.lastHit.collider != _collider)
                {
                    SpawnSpecial();
                }
            }
            else
            {
                SpawnSpecial();
            }

        }

        if (currentSpecial != null)
        {
            Camera mainGameCamera = SessionManager.Instance.MainCamera;
            // The ship-to-camera distance is used as the depth, so the special is placed under the
            // finger at roughly the ship's depth.
            var dist = (Vector3.Distance(SessionManager.Instance.PlayerShip.CachedTransform.position, mainGameCamera.transform.position));

            Vector2 vScreenPos = UICamera.currentTouch.pos;

            Vector3 tempVector = SessionManager.Instance.MainCamera.ScreenToWorldPoint(new Vector3(vScreenPos.x, vScreenPos.y, dist));
            currentSpecial.CachedTransform.position = tempVector;
        }
    }

    #endregion Private

}
