/*
 * Hides the assigned window on click; does nothing if none is set.
 */
using UnityEngine;

public class CloseWindow : MonoBehaviour {

    public WindowBehaviour windowToClose;
	
    void OnClick()
    {
        if (windowToClose != null)
        {
            windowToClose.Show(false);
        }
    }

}
