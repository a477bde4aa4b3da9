/*
 * Keeps a running flag that Awake raises and OnDestroy lowers; GCThread holds lockObject and
 * sleeps in 1 ms steps until that flag goes false.
 */
using UnityEngine;
using System.Threading;

public class GarbageControllerManager : MonoBehaviour
{
    private bool isOwnerRunning;
    private Thread gcThread;
    private float frameCount = 0;

    public int frameFreg = 30;
    private object lockObject = new object();
    // Use this for initialization
    void Awake()
    {
        this.isOwnerRunning = true;
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnDestroy()
    {
        this.isOwnerRunning = false;
    }

    private void GCThread()
    {
        lock (lockObject)
        {
            while (this.isOwnerRunning)
            {
                Thread.Sleep(1);
            }
        }
    }
}
