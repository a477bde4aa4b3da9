/*
 * Shop button that trades a fixed price for nukes. OnEnable shows the price. OnClick withdraws
 * that amount in the configured currency, adds amountOfNukes to the player ship, refreshes
 * whichever balance and nuke labels are assigned, and saves both the ship and the progress data. A
 * failed withdrawal changes nothing.
 */
using UnityEngine;

public class BuyNuke : MonoBehaviour {

    public ShopManager.Currency currency;

    public UILabel title;
    public UILabel prize;
    
    public UILabel nukesLabel;

    public UILabel igcLabel;
    public UILabel bucksLabel;

    public int amountOfNukes = 5;

    void OnEnable()
    {
        if (prize != null)
        {
            prize.text = currency.bank.ToString();
        }
    }

	void OnClick()
    {
        if (ProgressManager.singleton.WithdrawFromBank(currency.currency, currency.bank))
        {
            SessionManager.Instance.PlayerShip.nukeCount += amountOfNukes;

            if (bucksLabel != null)
            {
                bucksLabel.text = ProgressManager.singleton.GetCurrency(ShopManager.CurrencyID.SPACE_BUCK).bank.ToString();
            }

            if (igcLabel != null)
            {
                igcLabel.text = ProgressManager.singleton.GetCurrency(ShopManager.CurrencyID.IGC).bank.ToString();
            }

            if (nukesLabel != null)
            {
                nukesLabel.text = SessionManager.Instance.PlayerShip.nukeCount.ToString();
            }
            SessionManager.Instance.PlayerShip.Save();
            ProgressManager.singleton.Save();
        }
	}
}
