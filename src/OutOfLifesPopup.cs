/*
 * A timed popup offering an extra life after the player runs out. It scales in, and only when that
 * tween finishes does the countdown start. If the timer ends or the player declines, the popup
 * scales out, a life is taken, and the window closes when the reverse tween finishes. Accepting
 * grants the life directly in the editor, or starts a billing request whose JSON result comes back
 * to HandleBilling. A failed or cancelled payment resumes the timer.
 */
using GoogleFu;
using MySDK;
using MySDKCaller;
using UnityEngine;

public class OutOfLifesPopup : WindowBehaviour
{
	public GameObject yesButton;
	public GameObject noButton;
	public UITimer uiTimer;
	public TweenScale scaleTweener;
	public UILabel priceLabel;

	private void Awake()
	{
		UIEventListener.Get(yesButton).onClick += HandleYesClick;
		UIEventListener.Get(noButton).onClick += HandleNoClick;
		uiTimer.OnTimerEndEvent += HandleTimerEnd;
		uiTimer.gameObject.SetActive(false);
		scaleTweener = GetComponent<TweenScale>();
	}

	private void OnEnable()
	{
		scaleTweener.enabled = true;
		scaleTweener.Play(true);
		scaleTweener.SetOnFinished(HandleTimerStart);
		uiTimer.IsTimerOn = false;
		uiTimer.gameObject.SetActive(true);
		if (priceLabel != null)
		{
			// The price text comes from the in-app table row for one extra life.
			INAPPSRow row = INAPPS.Instance.GetRow("ONE_LIFE_MORE");
			priceLabel.text = row._PRICE;
		}
	}

	private void HandleTimerStart()
	{
		uiTimer.IsTimerOn = true;
		// Removes itself from the tween's finish list, so later finishes, such as the closing
		// reverse, do not restart the timer.
		EventDelegate.Remove(scaleTweener.onFinished, HandleTimerStart);
	}

	private void HandleTimerEnd(UITimer uiTimer)
	{
		scaleTweener.SetOnFinished(CloseWindow);
		scaleTweener.enabled = true;
		scaleTweener.PlayReverse();
		SessionManager.Instance.PlayerShip.RemoveLife();
	}

	private void HandleNoClick(GameObject go)
	{
		uiTimer.IsTimerOn = false;
		scaleTweener.enabled = true;
		scaleTweener.PlayReverse();
		scaleTweener.SetOnFinished(CloseWindow);
		SessionManager.Instance.PlayerShip.RemoveLife();
	}

	private void HandleYesClick(GameObject go)
	{
		uiTimer.IsTimerOn = false;
		if (Application.isEditor)
		{
			scaleTweener.enabled = true;
			scaleTweener.PlayReverse();
			SessionManager.Instance.PlayerShip.AddLife();
			scaleTweener.SetOnFinished(CloseWindow);
		}
		else
		{
			// The billing request names this popup and HandleBilling as the target for its result,
			// so the timer stays stopped until that reply arrives.
			Billing.Instance.DoBilling("buy_more_lifes", "OutOfLifesPopup", "HandleBilling");
		}
	}

	private void CloseWindow()
	{
		base.gameObject.SetActive(false);
		// Closing the popup also clears the ship's IsStarting flag, and CloseWindow removes itself
		// from onFinished so it runs only once.
		SessionManager.Instance.PlayerShip.IsStarting = false;
		EventDelegate.Remove(scaleTweener.onFinished, CloseWindow);
	}

	private void HandleBilling(string json)
	{
		MySDKBillingResult mySDKBillingResult = new MySDKBillingResult(json);
		if (mySDKBillingResult.ResultCode == MySDKBillingResult.BILLING_RESULT_SUCCESS)
		{
			Features.Instance.ShowToastMessage(Localization.Get("ID_EXTRA_LIFE") + Localization.Get("ID_PAYMENT_OK"));
			scaleTweener.enabled = true;
			scaleTweener.PlayReverse();
			scaleTweener.SetOnFinished(CloseWindow);
			SessionManager.Instance.PlayerShip.AddLife();
			return;
		}
		if (mySDKBillingResult.ResultCode == MySDKBillingResult.BILLING_RESULT_CANCELLED)
		{
			Features.Instance.ShowToastMessage(Localization.Get("ID_EXTRA_LIFE") + Localization.Get("ID_PAYMENT_CANCELLED"));
		}
		else if (mySDKBillingResult.ResultCode == MySDKBillingResult.BILLING_RESULT_FAILED)
		{
			Features.Instance.ShowToastMessage(Localization.Get("ID_EXTRA_LIFE") + Localization.Get("ID_PAYMENT_FAILED"));
		}
		else if (mySDKBillingResult.ResultCode == MySDKBillingResult.BILLING_RESULT_NONE)
		{
			Features.Instance.ShowToastMessage(Localization.Get("ID_EXTRA_LIFE") + Localization.Get("ID_PAYMENT_FAILED"));
		}
		else
		{
			Features.Instance.ShowToastMessage(Localization.Get("ID_EXTRA_LIFE") + Localization.Get("ID_PAYMENT_FAILED"));
		}
		// Every non-success result leaves the popup open and restarts the countdown.
		uiTimer.IsTimerOn = true;
	}
}
