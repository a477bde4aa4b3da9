/*
 * Carries a tail HunterAI that starts inactive and detaches later. OnStart sends Start to the tail
 * and then disables it. After timeToStartDisassembly seconds of MOVE, the tail is unparented and
 * slid 15 units backward over two seconds, kept on the planet surface and upright, then enabled in
 * MOVE. If the frigate dies first, the tail is released at once.
 */
using UnityEngine;

public class FregateModular : HunterDiverAI
{
    public HunterAI tailAI = null;
    public float timeToStartDisassembly = 15.0f;

    private float disassemplyTimer = 0.0f;
    private bool disassemblyDone = false; 
    private bool disassemblyStarted = false;
    private float lerp = 0.0f;
    private Vector3 vDisassemblyPos = Vector3.zero;

    protected override void OnStart()
    {
        base.OnStart();

        //start its behaviour
        if (tailAI)
        {
            tailAI.BroadcastMessage("Start");
            tailAI.enabled = false;
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnMove()
    {
        //disassembly process
        disassemplyTimer += Time.deltaTime;
        // The timer only advances inside OnMove, so time in other states doesn't count.
        if (disassemplyTimer >= timeToStartDisassembly && !disassemblyDone)
        {
            if (!disassemblyStarted)
            {
                disassemblyStarted = true;
                if (tailAI != null)
                {
                    tailAI.transform.parent = null;
                }
                vDisassemblyPos = tailAI.CachedTransform.position;

            }
            // lerp grows 0.5 per second, so the slide takes 2 s; at 1 s the tail is 7.5 units
            // back.
            lerp += Time.deltaTime / 2.0f;
            if (tailAI != null)
            {
                // The end point uses the tail's current forward each frame.
                Vector3 pos = Vector3.Lerp(vDisassemblyPos, vDisassemblyPos - tailAI.transform.forward * 15.0f, lerp);
                Planet planet = SessionManager.Instance.CurrentPlanet;

                tailAI.CachedTransform.position = planet.CalculatePosition(pos);
                // Turns the tail so its up matches the planet's outward direction at the new
                // position.
                tailAI.CachedTransform.rotation = Quaternion.FromToRotation(tailAI.CachedTransform.up, planet.GetDirectionFromCenter(planet.CalculatePosition(pos))) * tailAI.CachedTransform.rotation;
            }

            if (lerp >= 1.0f)
            {
                if (tailAI != null)
                {
                    tailAI.enabled = true;
                }
                tailAI.RemoveStates(STATE.WAIT_WAVE_MANAGER);
                tailAI.SetStates(STATE.MOVE);
                disassemblyDone = true;
            }
        }

        base.OnMove();
    }

    /// <summary>
    /// we should add the tail to the group lost
    /// </summary>
    protected override void OnDie()
    {
        //we should separate the tail
        if (tailAI != null)
        {
            tailAI.RemoveStates(STATE.WAIT_WAVE_MANAGER);
            tailAI.SetStates(STATE.MOVE);
            tailAI.enabled = true;
            tailAI.CachedTransform.parent = null;
        }

        base.OnDie();
    }
}
