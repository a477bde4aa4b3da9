/*
 * Marks one path node with a 1-unit trigger box. When the owning path's object enters it, the node
 * removes itself from that path and destroys its own object.
 */
using UnityEngine;

public class ShipWaypoint : MonoBehaviour
{

    ShipPath m_PartOfPath;
    private BoxCollider m_Trigger;

	void Start ()
    {
        m_Trigger = gameObject.AddComponent<BoxCollider>();
        m_Trigger.isTrigger = true;
        m_Trigger.size = Vector3.one;
    }
	
	void Update ()
    {
	}

    void OnTriggerEnter(Collider other)
    {
        if (m_PartOfPath != null && m_PartOfPath.gameObject == other.collider.gameObject)
        {
            m_PartOfPath.ClearWaypoint(this);
            Destroy(gameObject);
        }
    }


    public void SetOwnerPath(ShipPath path)
    {
        m_PartOfPath = path;
    }

}
