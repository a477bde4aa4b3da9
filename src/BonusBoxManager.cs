/*
 * Keeps pools of bonus-box instances so pickups are reused rather than created during play. Awake
 * publishes the single instance and builds the pools once. Money boxes get one stack per size,
 * filled from the matching prefab in moneyBoxes. Each special prefab gets three instances in a
 * list keyed by its name. FindMoney pops an inactive money box off its stack and PushMoneyPack
 * returns it, while GetBonusBox hands out special instances in rotation without removing them.
 * GiveHealth, GiveLife and GiveMultiplier fetch pooled instances by the names of their prefab
 * fields.
 */
using UnityEngine;
using System.Collections.Generic;



public class BonusBoxManager : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake, so Instance returns null until then; a later Awake on another manager replaces
	/// it.
	/// </summary>
	private	static BonusBoxManager m_Instance = null;

	public BonusBox lifeBonusBox = null;
	public BonusBox multiplierBonusBox = null;
	public BonusBox healthBonusBox = null;

	/// <summary>
	/// Money prefabs. moneyPoolSize is read with the same indices, so entry i gives the pool size
	/// for moneyBoxes[i].
	/// </summary>
	public List<MoneyBonusBox> moneyBoxes = new List<MoneyBonusBox>();
	public BonusBox[] specialBonusBoxes = null;

	public int[] moneyPoolSize = null;
	public int[] specialBonusPoolSize = null;

    /// <summary>
    /// Stacks of inactive instances, one per MoneyBonusBox.Size; the HIGH size fills
    /// largeMoneyBonusPool.
    /// </summary>
    private BetterList<MoneyBonusBox> tinyMoneyBonusPool = new BetterList<MoneyBonusBox>();
    private BetterList<MoneyBonusBox> smallMoneyBonusPool = new BetterList<MoneyBonusBox>();
    private BetterList<MoneyBonusBox> mediumMoneyBonusPool = new BetterList<MoneyBonusBox>();
    private BetterList<MoneyBonusBox> largeMoneyBonusPool = new BetterList<MoneyBonusBox>();

	/// <summary>
	/// Special instances keyed by prefab name. specialPoolIndex holds the next slot GetBonusBox
	/// will hand out for each name.
	/// </summary>
	private Dictionary<string, BetterList<BonusBox>> specialsPool = new Dictionary<string, BetterList<BonusBox>>();
	private Dictionary<string, int> specialPoolIndex = new Dictionary<string, int>();
	
	[HideInInspector]
	public BonusBox healthBoxInstance = null;

	
	void Awake()
	{
		m_Instance = this;
		CreatePool();
	}
	
	
	private void CreatePool()
	{
		int count = 0;
		MoneyBonusBox moneybox = GetMoneyBox(MoneyBonusBox.Size.TINY);

        // Without pool sizes the method stops here, so neither money nor special pools are built.
        if ((moneyPoolSize == null) || (moneyPoolSize.Length == 0))
        {
            return;
        }

		if (moneybox)
		{
			// The pool size comes from the prefab's position in moneyBoxes. With moneyBoxes [tiny,
			// small] and moneyPoolSize [20, 10], 20 tiny instances are made.
			count = moneyPoolSize[moneyBoxes.IndexOf(moneybox)];
			for (int i = 0; i < count; i++)
			{
				MoneyBonusBox instance = (MoneyBonusBox)Instantiate(moneybox);
				// Each instance is parented under the manager and deactivated, so it waits hidden
				// until FindMoney hands it out.
				instance.transform.parent = this.transform;
				instance.gameObject.SetActive(false);
				tinyMoneyBonusPool.Add(instance);
			}	
		}

		moneybox = GetMoneyBox(MoneyBonusBox.Size.SMALL);
		if (moneybox)
		{
			count = moneyPoolSize[moneyBoxes.IndexOf(moneybox)];
			for (int i = 0; i < count; i++)
			{
				MoneyBonusBox instance = (MoneyBonusBox)Instantiate(moneybox);
				instance.transform.parent = this.transform;
				instance.gameObject.SetActive(false);
				smallMoneyBonusPool.Add(instance);
			}
		}

		moneybox = GetMoneyBox(MoneyBonusBox.Size.MEDIUM);
		if (moneybox)
		{
			count = moneyPoolSize[moneyBoxes.IndexOf(moneybox)];
			for (int i = 0; i < count; i++)
			{
				MoneyBonusBox instance = (MoneyBonusBox)Instantiate(moneybox);
				instance.transform.parent = this.transform;
				instance.gameObject.SetActive(false);
				mediumMoneyBonusPool.Add(instance);
			}
		}

		moneybox = GetMoneyBox(MoneyBonusBox.Size.HIGH);
		if (moneybox)
		{
			count = moneyPoolSize[moneyBoxes.IndexOf(moneybox)];
			for (int i = 0; i < count; i++)
			{
				MoneyBonusBox instance = (MoneyBonusBox)Instantiate(moneybox);
				instance.transform.parent = this.transform;
				instance.gameObject.SetActive(false);
				largeMoneyBonusPool.Add(instance);
			}
		}	

		// Every special prefab gets three instances. Two prefabs sharing a name end up in one list
		// of six, with a single index entry.
		for (int index = 0; index < specialBonusBoxes.Length; index++)
		{
			for (int i = 0; i < 3; i++)
			{
				BonusBox instance = (BonusBox)Instantiate(specialBonusBoxes[index]);
				// Instantiate adds "(Clone)" to the name, so the prefab name is restored to serve
				// as the key that GetBonusBox and the Give methods look up.
				instance.name = specialBonusBoxes[index].name;
				instance.CachedGameObject.SetActive(false);

				if (specialsPool.ContainsKey(instance.name))
				{
					specialsPool[instance.name].Add(instance);
				}
				else
				{
					BetterList<BonusBox> list = new BetterList<BonusBox>();
					list.Add(instance);
					specialsPool.Add(instance.name, list);
					specialPoolIndex.Add(instance.name, 0);
				}
			}
		}
	}

	
	/// <summary>
	/// Returns the next instance for the name in rotation, whether or not it is still active in the
	/// scene. With three instances, the fourth call returns the first again. Unknown names give
	/// null.
	/// </summary>
	public BonusBox GetBonusBox(string name)
	{
		if (specialsPool.ContainsKey(name)) 
		{
			int lastIndex;
			// Post-increment: lastIndex takes the slot to return and the stored index moves one
			// ahead. For example, with 3 instances the stored index goes 1, 2, then back to 0.
			lastIndex = specialPoolIndex[name]++;

			if (specialPoolIndex[name] >= specialsPool[name].size)
			{
				specialPoolIndex[name] = 0;
			}

			return specialsPool[name][lastIndex];
		}
		
		return null;
	} 
	
	
	public static BonusBoxManager Instance
	{
		get { return m_Instance; }
	}
	
	
	/// <summary>
	/// Linear search that returns the first prefab of the given size, or null when none matches.
	/// </summary>
	public MoneyBonusBox GetMoneyBox(MoneyBonusBox.Size size)
	{
		for (int i = 0; i < moneyBoxes.Count; i++)
		{
			if (moneyBoxes[i].size == size)
			{
				return moneyBoxes[i];
			}
		}

		return null;
	}
	
	/// <summary>
	/// Removes and returns a pooled box of the size, or null when that pool is empty. The box stays
	/// inactive and parented under the manager until the caller moves it.
	/// </summary>
	public MoneyBonusBox FindMoney(MoneyBonusBox.Size size)
	{
        switch (size)
        {
            case MoneyBonusBox.Size.TINY:
                if (tinyMoneyBonusPool.size > 0)
                {
                    MoneyBonusBox last = tinyMoneyBonusPool.Pop();
                    return last;
                }
                break;
            case MoneyBonusBox.Size.SMALL:
                if (smallMoneyBonusPool.size > 0)
                {
                    MoneyBonusBox last = smallMoneyBonusPool.Pop();
                    return last;
                }
                break;
            case MoneyBonusBox.Size.MEDIUM:
                if (mediumMoneyBonusPool.size > 0)
                {
                    MoneyBonusBox last = mediumMoneyBonusPool.Pop();
                    return last;
                }
                break;
            case MoneyBonusBox.Size.HIGH:
                if (largeMoneyBonusPool.size > 0)
                {
                    MoneyBonusBox last = largeMoneyBonusPool.Pop();
                    return last;
                }
                break;
            default:
                break;
        }
		return null;
	}
	
	/// <summary>
	/// Deactivates the box, puts it back into its size's pool and parents it back under the manager
	/// at the origin.
	/// </summary>
	public void PushMoneyPack(MoneyBonusBox moneyBox)
	{
        if (moneyBox == null)
            return;

        moneyBox.gameObject.SetActive(false);

        // The box is added without checking whether the pool already holds it, so a box pushed
        // twice sits in its pool twice.
        switch (moneyBox.size)
        {
            case MoneyBonusBox.Size.TINY:
                tinyMoneyBonusPool.Add(moneyBox);
                break;
            case MoneyBonusBox.Size.SMALL:
                smallMoneyBonusPool.Add(moneyBox);
                break;
            case MoneyBonusBox.Size.MEDIUM:
                mediumMoneyBonusPool.Add(moneyBox);
                break;
            case MoneyBonusBox.Size.HIGH:
                largeMoneyBonusPool.Add(moneyBox);
                break;
            default:
                break;
        }

        moneyBox.CachedGameObject.SetActive(false);
        moneyBox.CachedTransform.parent = this.transform;
        moneyBox.CachedTransform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Adds count to the recorded size for that prefab, so 10 plus 5 gives 15. Pools are built only
	/// in Awake, so existing stacks do not grow. A prefab of that size must be in moneyBoxes, since
	/// IndexOf gives -1 otherwise.
	/// </summary>
	public void UpdateMoneyPoolSize(MoneyBonusBox.Size moneySize, int count)
	{
		
		MoneyBonusBox moneybox = GetMoneyBox(moneySize);
        int index = moneyBoxes.IndexOf(moneybox);
		moneyPoolSize[index] += count;
	}

	/// <summary>
	/// Picks a special prefab, not a pooled instance. A value from 0 to 99 is taken modulo the
	/// array length, so 57 with four prefabs gives index 1. With three prefabs, index 0 comes up 34
	/// times in 100 and the others 33. Needs at least one prefab.
	/// </summary>
	public BonusBox RandomizeSpecialBox()
	{
		int total = UnityEngine.Random.Range(0, 100);
		int index = total % BonusBoxManager.Instance.specialBonusBoxes.Length;
		
		if (index > BonusBoxManager.Instance.specialBonusBoxes.Length - 1)
		{
			index = BonusBoxManager.Instance.specialBonusBoxes.Length - 1;
		}
		
		return BonusBoxManager.Instance.specialBonusBoxes[index];
	}

    public BonusBox MultiplierBox
    {
        get { return multiplierBonusBox; }
    }

    public BonusBox HealthBox
    {
        get { return healthBonusBox; }
    }

    public BonusBox LifeBox
    {
        get { return lifeBonusBox; }
    }

	public BonusBox GiveHealth()
	{
		// The pools are keyed by the names in specialBonusBoxes, so this returns null unless the
		// health prefab is also in that array. The result is kept in healthBoxInstance.
		healthBoxInstance = GetBonusBox(healthBonusBox.name);
		return healthBoxInstance;
	}

	public BonusBox GiveLife()
	{
		return GetBonusBox(lifeBonusBox.name);
	}

	public BonusBox GiveMultiplier()
	{
		return GetBonusBox(multiplierBonusBox.name);
	}
}
