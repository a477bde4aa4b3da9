/*
 * Pays a random amount of bucks on pickup, then hands itself back to the manager's money pool.
 */
using UnityEngine;

public class MoneyBonusBox : BonusBox
{
    public enum Size
    {
        TINY,
        SMALL,
        MEDIUM,
        HIGH,
    }
	
	public Size size;
	private int bucks = 0;
	public int minValue;
	public int maxValue;

	public override void OnBonus()
	{
		// The integer maximum is exclusive, so 10 to 20 yields 10 through 19.
		bucks = UnityEngine.Random.Range(minValue, maxValue);	

		SessionManager.Instance.AddBucks((ulong)bucks);

		base.OnBonus();

		OnDeactivate();
	}

	protected override void OnDeactivate()
	{
        BonusBoxManager.Instance.PushMoneyPack(this);
	}
}
