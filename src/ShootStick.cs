/*
 * Virtual aiming stick for the ship's main weapon. A press starts the Shoot coroutine, which fires
 * every frame until release clears isShooting. Press and drag both call RotateMainWeapon. That
 * method maps the touch's offset from the stick background onto the screen around the ship,
 * projects the result onto the planet's shield sphere, and turns the weapon toward it within the
 * ship's forward/right plane. The indicator follows the touch, clamped to a box or a circle around
 * the background. Presses are ignored while isConfigOn is set.
 */
using UnityEngine;
using System.Collections;

public class ShootStick : Configurable
{
    public Transform background;
    public Transform indicator;
    /// <summary>
    /// Radius in screen pixels for the circular clamp. With the default of 1, the indicator stays
    /// within a pixel of the background centre.
    /// </summary>
    public float maxDistance = 1;
    public bool distanceFromImage = false;

    /// <summary>
    /// Shared between OnPress and the Shoot loop; clearing it on release, enable or disable ends
    /// the loop.
    /// </summary>
    bool isShooting = false;

    PlayerShip playerShip;
    Planet currentPlanet;

    #region Events
    void OnEnable()
    {
        isShooting = false;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        isShooting = false;
    }
    void OnPress(bool state)
    {
        if (isConfigOn)
            return;

        if (state == false)
        {
            indicator.localPosition = Vector3.zero;
            isShooting = false;
        }
        else if (state)
        {
            // Prevents a second firing coroutine while one is already running.
            if (!isShooting)
            {
                isShooting = true;
                // This call runs before Shoot because it is where playerShip gets fetched, and
                // Shoot uses that reference.
                RotateMainWeapon();
                StartCoroutine(Shoot());
            }
        }
    }

    protected override void OnDrag(Vector2 vDelta)
    {
        base.OnDrag(vDelta);
        RotateMainWeapon();
    }

    #endregion

    IEnumerator Shoot()
    {
        while (isShooting)
        {
            playerShip.ShootMainWeapon();
            yield return null;
        }
        
        // Reached once isShooting goes false, so the ship stops on the frame after release.
        playerShip.StopShooting();
    }

    void RotateMainWeapon()
    {

        if (SessionManager.Instance == null || SessionManager.Instance.CurrentPlanet == null)
            return;

        if (playerShip == null)
            playerShip = SessionManager.Instance.PlayerShip;

        Planet curPlanet = SessionManager.Instance.CurrentPlanet;
        Vector3 vBackgroundScreenPos = UICamera.currentCamera.WorldToScreenPoint(background.position);

        Vector3 vShipPositionOnScreen = SessionManager.Instance.MainCamera.WorldToScreenPoint(playerShip.CachedTransform.position);
        // For example, with the background at (100,100) and the touch at (130,90), the offset is
        // (30,-10). The aim point is then 30 px right of and 10 px below the ship on screen.
        Vector3 vDifference = new Vector3(UICamera.currentTouch.pos.x,
                                          UICamera.currentTouch.pos.y)
                                    - vBackgroundScreenPos;

        Vector3 vFinalPos = vShipPositionOnScreen + vDifference;
        vFinalPos = SessionManager.Instance.MainCamera.ScreenToWorldPoint(vFinalPos);

        // The aim point is pushed onto a sphere of shield radius times the planet's x scale. It is
        // then turned into a unit direction from the ship.
        Vector3 vPositionOnPlanetSurface = (curPlanet.GetCenter()) + (curPlanet.GetDirectionFromCenter(vFinalPos) * (curPlanet.GetCurrentShield().radius * curPlanet._cachedTransform.localScale.x));
        vPositionOnPlanetSurface -= playerShip.CachedTransform.position;
        vPositionOnPlanetSurface.Normalize();

        Vector3 vDot = Vector3.zero;
        // Splitting the direction into forward and right parts and rebuilding it drops its
        // component along the ship's up axis.
        vDot.y = Vector3.Dot(playerShip.CachedTransform.forward, vPositionOnPlanetSurface);
        vDot.x = Vector3.Dot(playerShip.CachedTransform.right, vPositionOnPlanetSurface);

        vDot = (playerShip.CachedTransform.forward * vDot.y + playerShip.CachedTransform.right * vDot.x);

        indicator.position = UICamera .currentCamera .ScreenToWorldPoint(UICamera.currentTouch.pos);
        Vector3 vIndicatorPos = UICamera.currentCamera.WorldToScreenPoint(indicator.position);
        
        if (distanceFromImage)
        {
            // The box is half the indicator's own localScale on each side of the background
            // centre, not the background's size.
            float maxRight = vBackgroundScreenPos.x + (indicator.localScale.x / 2);
            float maxLeft = vBackgroundScreenPos.x - (indicator.localScale.x / 2);
            float maxUp = vBackgroundScreenPos.y + (indicator.localScale.y / 2);
            float maxDown = vBackgroundScreenPos.y - (indicator.localScale.y / 2);
            
            if (vIndicatorPos.x > maxRight)
                vIndicatorPos.x = maxRight;
            
            if (vIndicatorPos.x < maxLeft)
                vIndicatorPos.x = maxLeft;
            
            if (vIndicatorPos.y > maxUp)
                vIndicatorPos.y = maxUp;
            
            if (vIndicatorPos.y < maxDown)
                vIndicatorPos.y = maxDown;
        }
        else
        {
            // For example, with the origin at (100,100), the indicator at (160,180) is 100 px
            // away. With maxDistance 50, it is pulled back to (130,140).
            Vector3 origin = UICamera.currentCamera.WorldToScreenPoint(background .position);
            float currentDistance = Vector3.Distance(vIndicatorPos, origin);
            if (currentDistance > maxDistance)
                currentDistance = maxDistance;

            Vector3 vNormal = vIndicatorPos - origin;
            vNormal.Normalize();
            vIndicatorPos = origin + vNormal * currentDistance;
        }

        indicator.position = UICamera.currentCamera.ScreenToWorldPoint(vIndicatorPos);

        // The weapon receives the flattened direction computed from the shield projection, not the
        // indicator's clamped position.
        playerShip.RotateMainWeapon(vDot);
    }


}
