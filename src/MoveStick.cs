using System;
using UnityEngine;

/// <summary>
/// Virtual stick: the finger offset from the stick background sets the ship's speed factor and
/// heading.
/// </summary>
public class MoveStick : Configurable
{
	public UIWidget background;
	public UIWidget indicator;
	public float maxDistance = 1f;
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
		bool flag = true;
		if (playerShip == null)
		{
			playerShip = SessionManager.Instance.PlayerShip;
		}
		if (currentPlanet == null)
		{
			currentPlanet = SessionManager.Instance.CurrentPlanet;
		}
		bool flag2 = state;
		if (!flag2)
		{
			// Release stops thrust and recentres the knob; the ship is cached on the first press,
			// so a press must come before any drag.
			playerShip.SetAcceleration(false);
			indicator.cachedTransform.localPosition = Vector3.zero;
		}
		else if (flag2 == flag)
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
		vFingerDelta.x = UICamera.currentTouch.pos.x - vBackgroundPivot.x;
		vFingerDelta.y = UICamera.currentTouch.pos.y - vBackgroundPivot.y;
		// The finger offset from the stick centre is applied to the ship's screen position, giving
		// a screen point in the direction the stick points.
		vMoveDelta = vPlayerOnScreen + vFingerDelta;
		vFingerDir = vFingerDelta;
		indicator.cachedTransform.position = UICamera.currentCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
		Vector3 vector = UICamera.currentCamera.WorldToScreenPoint(indicator.cachedTransform.position);
		if (distanceFromImage)
		{
			float num = vBackgroundPivot.x + background.localSize.x / 2f;
			float num2 = vBackgroundPivot.x - background.localSize.x / 2f;
			float num3 = vBackgroundPivot.y + background.localSize.y / 2f;
			float num4 = vBackgroundPivot.y - background.localSize.y / 2f;
			if (vector.x > num)
			{
				vector.x = num;
			}
			if (vector.x < num2)
			{
				vector.x = num2;
			}
			if (vector.y > num3)
			{
				vector.y = num3;
			}
			if (vector.y < num4)
			{
				vector.y = num4;
			}
			// num5 is the horizontal distance from the box's left edge to its centre, half its
			// width; the knob's offset from the centre is measured against it.
			float num5 = Mathf.Abs(num2 - vBackgroundPivot.x);
			float num6 = Mathf.Abs(vector.x - vBackgroundPivot.x) / num5;
			float num7 = Mathf.Abs(vector.y - vBackgroundPivot.y) / num5;
			playerShip.SetMoveSpeedFactor(Mathf.Clamp01(num6 + num7));
		}
		else
		{
			float num8 = Vector3.Distance(vector, vBackgroundPivot);
			// Knob distance is capped at maxDistance. For example, maxDistance 100 and a finger
			// 150 px away gives factor 1; 50 px away gives 0.5.
			if (num8 > maxDistance)
			{
				num8 = maxDistance;
			}
			vDelta = vector - vBackgroundPivot;
			// Normalizing a zero vector gives zero in Unity, so a finger on the exact centre
			// leaves the knob at the centre.
			vDelta.Normalize();
			vector = vBackgroundPivot + vDelta * num8;
			playerShip.SetMoveSpeedFactor(num8 / maxDistance);
		}
		indicator.cachedTransform.position = UICamera.currentCamera.ScreenToWorldPoint(vector);
		vMoveDelta = SessionManager.Instance.MainCamera.ScreenToWorldPoint(vMoveDelta);
		// The heading target is projected onto the shield sphere, using its radius times the
		// planet's x scale, so the ship aims along the planet surface.
		Vector3 targetPoint = currentPlanet.GetCenter() + currentPlanet.GetDirectionFromCenter(vMoveDelta) * currentPlanet.GetCurrentShield().radius * currentPlanet._cachedTransform.localScale.x;
		playerShip.LookToPoint(targetPoint);
		playerShip.SetAcceleration(true);
	}
}
