/*
 * Each time the spawner is enabled, it takes money boxes from the manager's pools and drops them
 * at its own position, one box per frame, in the order tiny, small, medium, large. A size stops
 * early when its pool runs out. Once all sizes are done the spawner deactivates itself, so
 * enabling it again runs another burst.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MoneyBoxSpawner : MonoBehaviour 
{
    public List<BonusBox> boxList = new List<BonusBox>();

    public int tinyBoxCount = 0;
    public int smallBoxCount = 0;
    public int mediumBoxCount = 0;
    public int largeBoxCount = 0;

    private Transform cachedTransform = null;
    private GameObject cachedGameObject = null;

    void Awake()
    {
        // Awake runs before OnEnable, so the cached transform is ready when Spawn first reads it.
        cachedTransform = transform;
        cachedGameObject = gameObject;
    }

    public Transform CachedTransform
    {
        get { return cachedTransform; }
    }

    public GameObject CachedGameObject
    {
        get { return cachedGameObject; }
    }

    void OnEnable()
    {
        StartCoroutine(Spawn());
    }

    IEnumerator Spawn()
    {
        for (int i = 0; i < tinyBoxCount; i++)
        {
            MoneyBonusBox moneyBox = BonusBoxManager.Instance.FindMoney(MoneyBonusBox.Size.TINY);

            // Null means the tiny pool is empty; the loop ends and the small boxes follow.
            if (moneyBox == null)
                break;

            moneyBox.CachedTransform.rotation = Quaternion.identity;
            // Detached from the manager and placed at the spawner with identity rotation before
            // being shown.
            moneyBox.CachedTransform.parent = null;
            moneyBox.CachedTransform.position = cachedTransform.position;
            moneyBox.CachedGameObject.SetActive (true);
            // One box per frame, so 3 tiny and 2 small boxes appear over five frames.
            yield return null;
        }
        for (int i = 0; i < smallBoxCount; i++)
        {
            MoneyBonusBox moneyBox = BonusBoxManager.Instance.FindMoney(MoneyBonusBox.Size.SMALL);

            if (moneyBox == null)
                break;

            moneyBox.CachedTransform.rotation = Quaternion.identity;
            moneyBox.CachedTransform.parent = null;
            moneyBox.CachedTransform.position = cachedTransform.position;
            moneyBox.CachedGameObject.SetActive(true);
            yield return null;
        }
        for (int i = 0; i < mediumBoxCount; i++)
        {
            MoneyBonusBox moneyBox = BonusBoxManager.Instance.FindMoney(MoneyBonusBox.Size.MEDIUM);

            if (moneyBox == null)
                break;

            moneyBox.CachedTransform.rotation = Quaternion.identity;
            moneyBox.CachedTransform.parent = null;
            moneyBox.CachedTransform.position = cachedTransform.position;
            moneyBox.CachedGameObject.SetActive(true);
            yield return null;
        }
        for (int i = 0; i < largeBoxCount; i++)
        {
            MoneyBonusBox moneyBox = BonusBoxManager.Instance.FindMoney(MoneyBonusBox.Size.HIGH);

            if (moneyBox == null)
                break;

            moneyBox.CachedTransform.rotation = Quaternion.identity;
            moneyBox.CachedTransform.parent = null;
            moneyBox.CachedTransform.position = cachedTransform.position;
            moneyBox.CachedGameObject.SetActive(true);
            yield return null;
        }
        // Deactivating the object also stops this coroutine, as Unity does for inactive objects.
        gameObject.SetActive(false);
        yield break;
    }
}
