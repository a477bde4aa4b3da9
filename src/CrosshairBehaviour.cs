/*
 * Each frame places this UI element at the screen projection of a point five units ahead of the
 * player's main weapon, shifting y down by the screen height before using it as the local
 * position.
 */
using UnityEngine;

public class CrosshairBehaviour : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
        if (SessionManager.Instance == null)
            return;

        PlayerShip playerShip = SessionManager.Instance.PlayerShip;

        if (playerShip != null)
        {
            GameObject weapon = playerShip.mainWeapon.gameObject;

            Vector3 aimPoint = weapon.transform.position + (weapon.transform.forward * 5);
            Vector3 screenPoint = UnityEngine.Camera.main.WorldToScreenPoint(aimPoint);

            screenPoint.y = screenPoint.y - (Screen.height);

            transform.localPosition = screenPoint;
        }
	}
}
