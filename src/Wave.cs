/*
 * Spawns an enemy wave from a list of entries, each started at its own delay after StartWave.
 * Update starts at most one entry per frame as a StartSpawning coroutine, then stops the wave once
 * every entry has been started, while the coroutines keep running. Each coroutine spawns leaders
 * through the entry's Spawner, places them on a diamond around the spawner, and attaches squadron
 * minions in formation slots. It subscribes every AI to OnAIInitEvent and then raises that event.
 * Deaths reach RemoveEnemyFromWave, which pools the object and counts the kill against maxEnemys,
 * the total that GetWaveEnemyCount computes at Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Wave : MonoBehaviour {

    /// <summary>
    /// One entry of the wave: a leader prefab, its spawner, optional minion prefabs that follow
    /// each leader, and how many times the group is repeated.
    /// </summary>
    [System.Serializable]
    public class ObjectsToSpawn
    {
        public GameObject spawn;

        public AI.Squadron_Formation squadronFormation;

        /// <summary>
        /// Measured in seconds from StartWave, not from the previous entry.
        /// </summary>
        public float timeToSpawn;
        public float timeBetweenSpawns;

        public Spawner spawner;

        public List<GameObject> squadron = new List<GameObject>();
        public float squadronSlotDistance = 5.0f;

        public int quantity = 1;
    }

    public delegate int OnStart();

    public int aiLevel = 0;

    
    public delegate void OnAIInit(AI.STATE toState,  Wave wave);
    public event OnAIInit OnAIInitEvent;
    
    public List<ObjectsToSpawn> objectsList = new List<ObjectsToSpawn>();

    public float startSpawningAt = 0.0f;
    public bool canbeRestarted = false;

    /// <summary>
    /// Index of the next entry that Update will start.
    /// </summary>
    private int currentObject = 0;

    private float fullSpawnTime;
    private bool isStarted = false;

    public int aiMaxLevel;


    private float lastWave;

	/// <summary>
	/// Time.time at StartWave or ResetWave, the zero point for every entry's timeToSpawn.
	/// </summary>
	float timer;

    public int maxEnemys;
    private int currentKillCount = 0;


    [Range(0,100)]
    public float startNextWaveKillPercent = 100.0f;

    /// <summary>
    /// Number of enemies of this wave destroyed since the last reset
    /// </summary>
    public int CurrentKillCount 
    {
        get { return currentKillCount ; }
    }

    void Awake()
    {
    }

	// Use this for initialization
	void Start () 
    {
        // Computed once at Start, so later edits to objectsList do not change maxEnemys.
        maxEnemys = GetWaveEnemyCount();
	}

    /// <summary>
    /// Calculates the total Ship count in this wave
    /// </summary>

    public int GetWaveEnemyCount()
    {
        int count = 0;

        
        // For example, a spawn prefab holding one AI, a squadron of two single-AI prefabs and
        // quantity 3 gives (1+2)*3 = 9.
        foreach(ObjectsToSpawn objToSpawn in objectsList)
        {
            int shipsPerSquad = 0;

            if(objToSpawn.spawn != null)
            {
                // Passing true counts inactive children as well, and the search includes the
                // prefab's root object.
                AI[] newShip = objToSpawn.spawn.transform.GetComponentsInChildren<AI>(true);
                if(newShip != null && newShip.Length > 0)
                    shipsPerSquad += newShip.Length;
                else
                {
                    // Prefabs with no AI components are counted by their DestroyableObject
                    // components instead, such as static targets.
                    DestroyableObject[] newDestroyableObject = objToSpawn.spawn.transform.GetComponentsInChildren<DestroyableObject>(true);
                    if(newDestroyableObject != null && newDestroyableObject.Length > 0)
                    {
                        for(int i=0;i<newDestroyableObject.Length;++i)
                        {
                            shipsPerSquad++;
                        }
                    }
                }
                    
            }
            
            foreach(GameObject squadSpawn in objToSpawn.squadron)
            {
                if(squadSpawn != null)
                {
                    AI[] newSquadShip = squadSpawn.transform.GetComponentsInChildren<AI>(true);
                    if(newSquadShip != null && newSquadShip.Length > 0)
                    shipsPerSquad += newSquadShip.Length;
                }
            }

            shipsPerSquad = shipsPerSquad * objToSpawn.quantity;

            count+=shipsPerSquad;
        }   
        
        
        return count;
    }

	// Update is called once per frame

	void Update () 
    {
        if (!isStarted)
            return;

		// Uses strictly greater than, so an entry with timeToSpawn 0 starts on the first frame
		// after StartWave in which Time.time has moved on.
		if ( objectsList != null && currentObject < objectsList.Count && Time.time - timer > objectsList[currentObject].timeToSpawn)
        {


            StartCoroutine(StartSpawning(objectsList[currentObject]));
            ++currentObject;
        }

        

        // Stops Update from doing more work, but the coroutines already started keep spawning
        // until they finish.
        if (currentObject >= objectsList.Count)
        {

            StopWave();
        }
	}

    public bool IsStarted
    {
        get { return isStarted; }
    }

    /// <summary>
    /// Unlike StartWave, this also clears the kill count and leaves the wave stopped.
    /// </summary>
    public void ResetWave()
    {
        currentKillCount = 0;
        isStarted = false;
		timer = Time.time;
        currentObject = 0;
    }

    public void StopWave()
    {
        isStarted = false;
    }

    public void StartWave()
    {
        isStarted = true;
        currentObject = 0;
		timer = Time.time;
    }

    /// <summary>
    /// Spawns quantity groups for one entry and yields a frame between spawn attempts and minions,
    /// so a large group is spread across several frames.
    /// </summary>
    IEnumerator StartSpawning(ObjectsToSpawn objects)
    {
        
        float currentSin = 1;
        float currentCos = 0;

        float currentSinDirection = -1;
        float currentCosDirection = 1;
        float spawnStep = 1;

        float spawnStepfactor = 1;
        // spawnStep sets how far each leader moves around the diamond of offsets. It stays 1 for
        // quantity up to 4 or for NONE formations with more than one leader, and shrinks for
        // larger groups so more distinct positions fit on the diamond.
        if(objects.squadronFormation == AI.Squadron_Formation.NONE && objects.quantity > 1)
        {
            spawnStep = 1;
        }
        else if(objects.quantity > 4 && objects.quantity <=8)
        {
            spawnStep = 0.5f; 
        }
        else if(objects.quantity > 8)
        {
            // For example, quantity 12 gives a step of 4/12, about 0.33, so twelve leaders are
            // spread along the diamond's four edges.
            spawnStep = 4f / objects.quantity;
        }


        for (int i = 0; i < objects.quantity; i++)
        {
            DestroyableObject spawnable = null;

            // Retries every frame until the spawner returns an object, so the coroutine waits as
            // long as Spawn keeps returning null.
            do
            {
                spawnable = objects.spawner.Spawn(this,objects.spawn, objects.squadronFormation, true);


                yield return null; 
            }
            while (spawnable == null);


            if (spawnable != null)
            {

                // Only instances whose runtime type derives from AI take this branch. Any other
                // DestroyableObject only has its death handlers wired below.
                if (spawnable.GetType().IsSubclassOf(typeof(AI)))
                {
                    // We parent and position the minions
                    AI aiLeader = (AI)spawnable;
                    aiLeader.enabled = true;

                    
                    
                    // The leader joins the event here so that the APPROACHING broadcast at the end
                    // of this loop pass reaches it.
                    OnAIInitEvent += aiLeader.WaveManagerSetState;
                    

                    aiLeader.CachedTransform.up = objects.spawner.CachedTransform.up;


                    aiLeader.squadron.formation = objects.squadronFormation;
                    aiLeader.isLeader = true;
                    aiLeader.aiLevel = this.aiLevel;
                    aiLeader.SetStates(AI.STATE.WAIT_WAVE_MANAGER);
                    aiLeader.Init();

                    // GetComponentsInChildren includes the leader itself, so the leader also gets
                    // the setup in this loop, including the death handler it would otherwise lack.
                    AI[] hiddenAIList = aiLeader.CachedTransform.GetComponentsInChildren<AI>();
                    if(hiddenAIList != null)
                    {
                        foreach(AI hiddenAI in hiddenAIList)
                        {
                            OnAIInitEvent += hiddenAI.WaveManagerSetState;
                            hiddenAI.OnDieEvent += RemoveEnemyFromWave;
                            hiddenAI.SetStates(AI.STATE.WAIT_WAVE_MANAGER);

                            hiddenAI.aiLevel = aiLevel;
                            hiddenAI.squadron.formation = objects.squadronFormation;
                            hiddenAI.isLeader = true;
                            hiddenAI.Init();
                                                        


                            yield return null; 
                        }
                    }
                    

                    // For example, a hull with half-width extents.x 1.5 gives a slot spacing of 6
                    // units.
                    float factor = aiLeader.hullGraphics.renderer.bounds.extents.x * 4;

                    if (i > 5 * spawnStepfactor)
                    {
                        spawnStepfactor++;
                    }
                       

                    // For example, with step 1 the first four leaders land at offsets
                    // (forward,right) of (10,0), (0,10), (-10,0) and (0,-10). The sine and cosine
                    // values move linearly and reverse direction when their absolute value reaches
                    // 1.
                    Vector3 vDir = objects.spawner.CachedTransform.forward * currentSin* 10  + objects.spawner.CachedTransform.right * currentCos * 10 ;

                    aiLeader.CachedTransform.position =  objects.spawner.CachedTransform.position + vDir;
                    
                    currentSin += spawnStep * currentSinDirection;
                    currentCos += spawnStep * currentCosDirection;

                    if(Mathf.Abs(currentSin) >= 1)
                        currentSinDirection *= -1;

                    if(Mathf.Abs(currentCos) >= 1)
                        currentCosDirection *= -1;



                    if(objects.squadron != null)
                    {

                        int slotPosition = 0;                 



                        foreach(GameObject squadObj in objects.squadron)
                        {
                            AI spawnedAIMinion = null;
                            do
                            {
                                // Spawn returns a DestroyableObject. Squadron prefabs must hold an
                                // AI, or this cast throws.
                                spawnedAIMinion = (AI)objects.spawner.Spawn(this,squadObj,objects.squadronFormation, false);

                                yield return null;
                            }
                            while(spawnedAIMinion == null);
                            

                            if (spawnedAIMinion)
                            {
                                spawnedAIMinion.enabled = true;
                                OnAIInitEvent += spawnedAIMinion.WaveManagerSetState;
                    
                                // Each minion keeps a reference to its leader, and the leader's
                                // squadron list gets the same minion in return.
                                spawnedAIMinion.squardonLeader = aiLeader;

                                spawnedAIMinion.SetStates(AI.STATE.WAIT_WAVE_MANAGER);


                                aiLeader.squadron.list.Add(spawnedAIMinion);
                                

                                // A horizontal line extends to the leader's right and a vertical
                                // line extends behind it. Slot 0 sits one spacing from the leader
                                // in both.
                                if(objects.squadronFormation == AI.Squadron_Formation.HORIZONTAL_LINE)
                                {
                              
                                   // For example, with a factor of 6, slot 0 sits 6 units to the
                                   // leader's right and slot 1 sits 12 units to its right.
                                   spawnedAIMinion.CachedTransform.position = aiLeader.CachedTransform.position + aiLeader.CachedTransform.right * (factor * (slotPosition + 1));
                                }
                                else if(objects.squadronFormation == AI.Squadron_Formation.VERTICAL_LINE)
                                {

                                    spawnedAIMinion.CachedTransform.position = aiLeader.CachedTransform.position - aiLeader.CachedTransform.forward * (factor * (slotPosition + 1));
                                    
                                }
                                else if(objects.squadronFormation == AI.Squadron_Formation.NONE)
                                {
                                    // With no formation, the first four minions go in front of,
                                    // right of, behind and left of the leader. Minions from slot 4
                                    // on keep their spawn position.
                                    if(slotPosition == 0)
                                        spawnedAIMinion.CachedTransform.position = aiLeader.CachedTransform.position + aiLeader.CachedTransform.forward * (factor );
                                    else if(slotPosition == 1)
                                        spawnedAIMinion.CachedTransform.position = aiLeader.CachedTransform.position + aiLeader.CachedTransform.right * (factor );
                                    else if(slotPosition == 2)
                                        spawnedAIMinion.CachedTransform.position = aiLeader.CachedTransform.position - aiLeader.CachedTransform.forward * (factor );
                                    else if(slotPosition == 3)
                                        spawnedAIMinion.CachedTransform.position = aiLeader.CachedTransform.position - aiLeader.CachedTransform.right * (factor );
                                }
                                

                                
                                
                                
                                spawnedAIMinion.SetSlotPosition(slotPosition);
                                spawnedAIMinion.aiLevel = aiLevel;

                                spawnedAIMinion.Init();
                                spawnedAIMinion.OnDieEvent += RemoveEnemyFromWave;
                       
                                
                                slotPosition++;
                            }

                            yield return null;
                        }
                    }

           
                }
                else
                {
                   // Non-AI spawns count toward the kill total through every DestroyableObject
                   // beneath them, matching the fallback in GetWaveEnemyCount.
                   DestroyableObject[] destroyableObjects = spawnable.GetComponentsInChildren<DestroyableObject>(true);
                   for(int j=0;j<destroyableObjects.Length;j++)
                   {
                        destroyableObjects[j].OnDieEvent += RemoveEnemyFromWave;
                   }
                }


                // Handlers are never removed from this event in this class, so each broadcast
                // after a spawn also reaches every AI spawned earlier in the wave.
                if (OnAIInitEvent != null)
                    OnAIInitEvent(AI.STATE.APPROACHING, this);

            }
        }

        yield break;
    }

    /// <summary>
    /// Removes enemy from wave, called when enemy is destroyed
    /// </summary>
    public void RemoveEnemyFromWave(DestroyableObject destroyedObject)
    {
        if(destroyedObject)
        {
            // Returns the object to the pool and then unsubscribes, so a reused object does not
            // add to this wave's kill count again.
            ObjectPool.instance.PoolObject(destroyedObject.CachedGameObject);
            currentKillCount++;
            destroyedObject.OnDieEvent -= RemoveEnemyFromWave;
        }
    }

    /// <summary>
    /// Used to Calculate Spawntime
    /// </summary>
    public void CalculcateFullSpawnTime()
    {
        // Adds the gaps between consecutive timeToSpawn values to timeBetweenSpawns times quantity
        // for each entry. For example, entries (0, 2s, 3) and (10, 1s, 4) give 0+6+10+4 = 20
        // seconds.
        float fullTime = 0.0f;

        float timeDifference = 0;

        float oldTimeToSpawn =0.0f;

        foreach(ObjectsToSpawn objToSpawn in objectsList)
        {
            float timeToSpawn = objToSpawn.timeToSpawn;

            timeDifference = timeToSpawn - oldTimeToSpawn;

 

            fullTime += timeDifference;


            fullTime += (objToSpawn.timeBetweenSpawns * objToSpawn.quantity); 

            oldTimeToSpawn = timeToSpawn;
        }

         fullSpawnTime = fullTime;

    }

    /// <summary>
    /// Returns 0 until CalculcateFullSpawnTime has run.
    /// </summary>
    public float GetFullSpawnTime()
    {
        return fullSpawnTime;
    }


}
