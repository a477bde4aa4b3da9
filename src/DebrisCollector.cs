/*
 * Manages a group of debris pieces that appear together and goes back to DebrisCollectorPool once
 * all of them are gone. Awake gathers child pieces if none are assigned, has each one run Awake,
 * hooks its death event and deactivates it. OnEnable activates the pieces one per frame and then
 * polls until every piece is inactive. It then re-parents the pieces, deactivates itself and
 * pushes itself back to the pool under its own name.
 */
using UnityEngine;
using System.Collections;

public class DebrisCollector : MonoBehaviour
{
	public LayerMask layerMask;
    public Debris[] debrisParts;

    private Transform _cachedTransform;
    private GameObject _cachedGameObject;

    void Awake()
    {
        _cachedTransform = transform;
        _cachedGameObject = gameObject;

        if (debrisParts.Length == 0)
        {
            debrisParts = GetComponentsInChildren<Debris>();
        }

        for (int i = 0; i < debrisParts.Length; i++)
        {
            // Each piece gets the Awake message while it is still active, so its setup runs before
            // SetActive(false) below; DontRequireReceiver allows objects that have no handler.
            debrisParts[i].BroadcastMessage("Awake", SendMessageOptions.DontRequireReceiver);
            // Dead pieces are pulled back under the collector right away, so the next OnEnable
            // finds them in place.
            debrisParts[i].OnDieEvent += PushDebrisPack;
            debrisParts[i].gameObject.SetActive(false);
        }
    }

    public GameObject CachedGameObject
    {
        get { return _cachedGameObject;  }
    }

    public Transform CachedTransform
    {
        get { return _cachedTransform; }
    }


	void OnEnable()
	{
		StartCoroutine(ShowDebris());
	}

    void PushDebrisPack(DestroyableObject piece)
    {
        piece.CachedTransform.parent = _cachedTransform;
        piece.CachedTransform.localPosition = Vector3.zero;
        piece.CachedTransform.localRotation = Quaternion.identity;
    }

	


    IEnumerator ShowDebris()
    {
		if (debrisParts.Length > 0)
		{
			for (int i = 0; i < debrisParts.Length; i++)
			{
                debrisParts[i].CachedTransform.localPosition = Vector3.zero;
                debrisParts[i].CachedTransform.localRotation = Quaternion.identity;

				debrisParts[i].CachedGameObject.SetActive(true);
				// Yielding once per piece spreads the activation over frames, one piece per frame.
				yield return null;
			}
		}

        StartCoroutine(CheckToPoolPush());
    }

    IEnumerator CheckToPoolPush()
    {
        if (_cachedGameObject != null && debrisParts.Length > 0)
        {
            bool isAlive = false;
            while(_cachedGameObject.activeSelf)
            {
                //Object is not released yet
                for (int i = 0; i < debrisParts.Length; i++)
                {
                    // The scan stops at the first active piece and yields once for each inactive
                    // piece it passes, so one pass may take several frames.
                    isAlive = debrisParts[i].CachedGameObject.activeSelf;

                    if (isAlive)
                        break;
                    yield return null;
                }

                if (!isAlive)
                {
                    for (int i = 0; i < debrisParts.Length; i++)
                    {

                        debrisParts[i].CachedTransform.parent = _cachedTransform;
                        debrisParts[i].CachedTransform.localPosition = Vector3.zero;
                        yield return null;
                    }
                    
                    _cachedGameObject.SetActive(false);
                    // Returns under the GameObject name, which the pool sets to the prefab name
                    // that is its key.
                    DebrisCollectorPool.Instance.PushCollectorBack(name, this);

                }
                yield return null;
            }
            
        }
    }
}
