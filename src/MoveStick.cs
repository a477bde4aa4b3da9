/*
 * A virtual joystick that steers the player ship around the current planet. On press and on each
 * drag, MoveShip measures the touch against the centre of the background in screen space and moves
 * the indicator knob to the touch, kept inside the box or circle. The knob's offset sets the
 * ship's speed factor. It also turns the touch offset into a point on the planet's shield for the
 * ship to face. Releasing stops acceleration and re-centres the knob. The ship and planet are
 * fetched from SessionManager on first press and kept.
 */
using System;
using UnityEngine;

public class MoveStick : Configurable
{
	public UIWidget background;
	public UIWidget indicator;
	/// <summary>
	/// Largest knob offset in screen pixels in circular mode; the speed factor is the offset
	/// divided by this value.
	/// </summary>
	public float maxDistance = 1f;
	/// <summary>
	/// When true, the knob is kept inside the background's rectangle instead of a circle of radius
	/// maxDistance.
	/// </summary>
	public bool distanceFromImage;
	private PlayerShip playerShip;
	private Planet currentPlanet;
	private float planetCurrentScale;
	private Vector3 vIndicatorCenter;
	private Vector3 vPlayerOnScreen;
	private Vector3 vFingerDelta;
	private Vector3 vCurrentFingerPosition;
	private Vector3 vFingerDir;
	private Vector3 vMoveDelta;
	private Vector3 vBackgroundPivot;
	private Vector3 vDelta;

	private void OnEnable()
	{
		indicator.cachedTransform.localPosition = Vector3.zero;
	}

	private void OnPress(bool state)
	{
		if (playerShip == null)
		{
			playerShip = SessionManager.Instance.PlayerShip;
		}
		if (currentPlanet == null)
		{
			currentPlanet = SessionManager.Instance.CurrentPlanet;
		}
		if (!state)
		{
			// Release turns off thrust and snaps the knob back to the centre; press steers at
			// once.
			playerShip.SetAcceleration(false);
			indicator.cachedTransform.localPosition = Vector3.zero;
		}
		else if (state)
		{
			MoveShip();
		}
	}

	protected override void OnDrag(Vector2 vDelta)
	{
		base.OnDrag(vDelta);
		MoveShip();
	}

	private void MoveShip()
	{
		if (SessionManager.Instance == null || SessionManager.Instance.CurrentPlanet == null)
		{
			return;
		}
		vIndicatorCenter = UICamera.currentCamera.WorldToScreenPoint(indicator.cachedTransform.position);
		vBackgroundPivot = UICamera.currentCamera.WorldToScreenPoint(background.cachedTransform.position);
		vPlayerOnScreen = SessionManager.Instance.MainCamera.WorldToScreenPoint(playerShip.CachedTransform.position);
		// Finger offset from the stick centre in screen pixels. Its z stays 0, so adding it to the
		// ship's screen point keeps that point's depth for the later ScreenToWorldPoint.
		vFingerDelta.x = UICamera.currentTouch.pos.x - vBackgroundPivot.x;
		vFingerDelta.y = UICamera.currentTouch.pos.y - vBackgroundPivot.y;
		// A screen point displaced from the ship by the same offset as the finger from the stick
		// centre, so the stick direction maps onto the ship's on-screen position.
		vMoveDelta = vPlayerOnScreen + vFingerDelta;
		vFingerDir = vFingerDelta;
		indicator.cachedTransform.position = UICamera.currentCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
		Vector3 knobOnScreen = UICamera.currentCamera.WorldToScreenPoint(indicator.cachedTransform.position);
		if (distanceFromImage)
		{
			// Edges of the background box around its screen-space centre, built from localSize.
			float right = vBackgroundPivot.x + background.localSize.x / 2f;
			float left = vBackgroundPivot.x - background.localSize.x / 2f;
			float top = vBackgroundPivot.y + background.localSize.y / 2f;
			float bottom = vBackgroundPivot.y - background.localSize.y / 2f;
			if (knobOnScreen.x > right)
			{
				knobOnScreen.x = right;
			}
			if (knobOnScreen.x < left)
			{
				knobOnScreen.x = left;
			}
			if (knobOnScreen.y > top)
			{
				knobOnScreen.y = top;
			}
			if (knobOnScreen.y < bottom)
			{
				knobOnScreen.y = bottom;
			}
			// halfWidth is the horizontal distance from the box's left edge to its centre, half its
			// width; the knob's offset from the centre is measured against it.
			float halfWidth = Mathf.Abs(left - vBackgroundPivot.x);
			float offsetX = Mathf.Abs(knobOnScreen.x - vBackgroundPivot.x) / halfWidth;
			// The speed factor adds the two axis offsets and clamps the sum. With a half-width of
			// 100 and the knob at (+60, +60) from the centre, 0.6 + 0.6 = 1.2, which clamps to 1.
			// With the knob at (+30, 0), the factor is 0.3.
			float offsetY = Mathf.Abs(knobOnScreen.y - vBackgroundPivot.y) / halfWidth;
			playerShip.SetMoveSpeedFactor(Mathf.Clamp01(offsetX + offsetY));
		}
		else
		{
			// In circular mode, the distance is capped at maxDistance and the knob is pulled back
			// along its direction. With maxDistance 50, a finger 80 px away puts the knob at 50
			// px, factor 1, and a finger 25 px away gives factor 0.5.
			float knobDistance = Vector3.Distance(knobOnScreen, vBackgroundPivot);
			if (knobDistance > maxDistance)
			{
				knobDistance = maxDistance;
			}
			vDelta = knobOnScreen - vBackgroundPivot;
			vDelta.Normalize();
			knobOnScreen = vBackgroundPivot + vDelta * knobDistance;
			playerShip.SetMoveSpeedFactor(knobDistance / maxDistance);
		}
		indicator.cachedTransform.position = UICamera.currentCamera.ScreenToWorldPoint(knobOnScreen);
		vMoveDelta = SessionManager.Instance.MainCamera.ScreenToWorldPoint(vMoveDelta);
		// Takes the direction from the planet centre toward the displaced world point and puts it
		// at the shield radius times the planet's x scale, so the ship faces a point on the scaled
		// shield sphere.
		Vector3 targetPoint = currentPlanet.GetCenter() + currentPlanet.GetDirectionFromCenter(vMoveDelta) * currentPlanet.GetCurrentShield().radius * currentPlanet._cachedTransform.localScale.x;
		playerShip.LookToPoint(targetPoint);
		playerShip.SetAcceleration(true);
	}
}
