/*
 * Draws a tesla beam as a two-point line from the parent's position to an end point set by
 * SetEndPosition, and refreshes it on every physics step.
 */
using UnityEngine;

public class TeslaProjectile : ProjectileBase {

    private Vector3 vEndPosition;
    private Vector2 vStartPosition;
    private LineRenderer teslaLine;
    private Transform parentTransform;

    protected override void OnStart()
    {
        teslaLine = GetComponent<LineRenderer>();
        parentTransform = transform.parent;
    }

    protected override void FixedUpdate()
    {
        // Until a parent exists the line is not updated, and the parent is looked up again on each
        // step.
        if (parentTransform != null)
        {
            teslaLine.SetPosition(0, parentTransform.position);
            teslaLine.SetPosition(1, vEndPosition);
        }
        else
            parentTransform = transform.parent;
    }

    public void SetEndPosition(Vector3 _vEndPosition)
    {
        vEndPosition = _vEndPosition;
    }
}
