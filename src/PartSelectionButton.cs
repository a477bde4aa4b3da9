/*
 * Holds a part button's level label, sets its text on request and resets the button's scale to one
 * at start.
 */
using UnityEngine;

public class PartSelectionButton : UIBehaviour
{
    public UILabel levelLabel;
    private Transform _transform;

    public string partName = string.Empty;

    private void Start()
    {
        _transform = transform;
        _transform.localScale = Vector3.one;
    }

    public void UpdateLevelLabel( int level )
    {
        if( levelLabel )
        {
            levelLabel.text = level.ToString();
        }
    }
}
