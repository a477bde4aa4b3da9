/*
 * Adds a random score from minValue up to one below maxValue, then runs the base pickup.
 */
using UnityEngine;

public class ScoreBonusBox : BonusBox
{
    public enum Size
    {
        TINY,
        SMALL,
        MEDIUM,
        HIGH,
    }

    public int minValue;
    public int maxValue;

    public override void OnBonus()
    {
        int bonus = UnityEngine.Random.Range(minValue, maxValue);

        SessionManager.Instance.AddScore((ulong)bonus);

        base.OnBonus();
    }
}
