/*
 * Builds a chain of waypoints on the planet shield surface from this object toward a point, one
 * node per frame. CreatePathTo fixes the straight-line direction, sizes the path from the arc
 * between this object and the player ship, and then starts CreatePath. CreatePath destroys the old
 * waypoints, then places new ones by stepping nodeDistance along that direction and projecting
 * each point onto the shield sphere. While building, new requests and ClearWaypoint calls are
 * ignored, and GetNextWaypoint returns null. Waypoints remove themselves through ClearWaypoint
 * when this object enters them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShipPath : MonoBehaviour
{
    protected float m_fPathLength;
    protected Vector3 m_vPathDir;
    protected bool m_bCreatingPath = false;

    public int nodeDistance = 1;

    public List<ShipWaypoint> m_Waypoints = new List<ShipWaypoint>();

    public void CreatePathTo(Vector3 point)
    {
        if(m_bCreatingPath)
        {
            return;
        }

        m_vPathDir = point - gameObject.transform.position;
        m_vPathDir.Normalize();

        Debug.Log("Starting Path creation: " + gameObject.name);
        SphereCollider planetShield = SessionManager.Instance.CurrentPlanetShield;

        if(planetShield != null)
        {
            Vector3 vPlanetCenter = planetShield.gameObject.transform.position + planetShield.center;
            Vector3 backToNode = vPlanetCenter - gameObject.transform.position;

            backToNode.Normalize();
            
            Vector3 backToPlayer = vPlanetCenter - SessionManager.Instance.PlayerShip.transform.position;
            backToPlayer.Normalize();

            float angle = Vector3.Angle(backToPlayer, backToNode);
            // Arc length is angle/360 of the circumference: 90 degrees on a shield of radius 10
            // scaled by 2 gives 0.25 × 2π × 20 ≈ 31.4.
            m_fPathLength = (angle/360.0f) * 2.0f * Mathf.PI * planetShield.radius * planetShield.transform.localScale.x;
        }

        StartCoroutine(CreatePath());
    }

    IEnumerator CreatePath()
    {
        float time = 0.0f;
        m_bCreatingPath = true;

        // The length is truncated before integer division, so 31.4 with nodeDistance 1 gives 31
        // nodes. A nodeDistance of zero throws DivideByZeroException.
        int nodeCount = ((int)m_fPathLength / nodeDistance);

        // The path is capped at 50 nodes.
        if(nodeCount > 50)
        {
            nodeCount = 50;
        }

        int prevIndex = 0; 

        foreach(ShipWaypoint point in m_Waypoints)
        {
            if(point == null)
            {
                continue;
            }

            Destroy(point.gameObject);
        }

        m_Waypoints.Clear();

        for (int i = 0; i < nodeCount; ++i)
        {
            time += Time.deltaTime;

            Vector3 vStartPosition = gameObject.transform.position;

            // prevIndex is the most recently added node, so each step starts from it. With no
            // shield no node is added, and each step starts again from this object.
            if(m_Waypoints.Count > prevIndex)
            {
                vStartPosition = m_Waypoints[prevIndex].transform.position;
            }

            Vector3 vNextNodePosition = vStartPosition + (m_vPathDir *  nodeDistance);

            SphereCollider planetShield = SessionManager.Instance.CurrentPlanetShield;

            if (planetShield != null)
            {
                    
                Vector3 vPlanetCenter = planetShield.gameObject.transform.position + planetShield.center;
                Vector3 vPlanetCenterDir = vNextNodePosition - vPlanetCenter;
                vPlanetCenterDir.Normalize();


                // Moves the stepped point along the line through the centre so it lies exactly on
                // the scaled shield sphere.
                Vector3 vPositionOnSurface = vPlanetCenter + (vPlanetCenterDir * (planetShield.radius * planetShield.transform.localScale.x));
                GameObject nodeGameObject = new GameObject(gameObject.name + "Path_node_" + i);

                Debug.Log(" Node position: " + vPositionOnSurface);
                nodeGameObject.transform.position = vPositionOnSurface;

                ShipWaypoint point = nodeGameObject.AddComponent<ShipWaypoint>();

                point.SetOwnerPath(this);

                m_Waypoints.Add(point);
            }

            prevIndex = i;

            // One node is placed per frame, and time sums those frame times for the log.
            yield return null;
        }

        m_bCreatingPath = false;
        Debug.Log("Path creation: " + gameObject.name + " Completed. Time: " + time);
        yield return null;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;

        foreach(ShipWaypoint wp in m_Waypoints)
        {
            if(wp == null)
            {
                // Drawing stops at the first null entry.
                break;
            }
            Gizmos.DrawCube(wp.GetComponent<BoxCollider>().center, Vector3.one);
        }
    }

    public ShipWaypoint GetNextWaypoint()
    {
        if(m_bCreatingPath)
        {
            return null;
        }

        if(m_Waypoints.Count > 0)
        {
            // Returns the front of the list, which shrinks as ClearWaypoint removes reached nodes.
            return m_Waypoints[0];
        }

        return null;
    }

    public void ClearWaypoint(ShipWaypoint point)
    {
        if(point == null || m_bCreatingPath)
        {
            return;
        }

        // The point must be in the list, because IndexOf returns -1 otherwise and RemoveAt then
        // throws ArgumentOutOfRangeException.
        m_Waypoints.RemoveAt(m_Waypoints.IndexOf(point));

        Destroy(point.gameObject);
    }

    public int GetNodeCount()
    {
        return m_Waypoints.Count;
    }

    public ShipWaypoint GetNode(int index)
    {
        // A negative index throws, and indices at or past the count return null.
        if(index < m_Waypoints.Count)
        {
            return m_Waypoints[index];
        }

        return null;
    }
}
