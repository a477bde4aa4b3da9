using UnityEngine;

/// <summary>
/// Forwards NGUI's OnClick and OnPress messages as C# events that carry this element.
/// </summary>
public class UIBehaviour : MonoBehaviour {
	
 
	
	public delegate void ClickHandler(UIBehaviour element);
    public event ClickHandler OnClickEvent;

    public delegate void OnPressHandler(UIBehaviour element, bool isPressed);
    public event OnPressHandler OnPressEvent;
	
	/// <summary>
	/// PRIVATE METHODS
	/// </summary>
	
	private void OnClick()
	{

		if (OnClickEvent!=null)
		{
			OnClickEvent(this);
		}

	}

	/// <summary>
	/// isPressed is true on press and false on release.
	/// </summary>
	private void OnPress(bool isPressed)
	{
							
		if (OnPressEvent!=null)
		{
			OnPressEvent(this, isPressed);
		}
					
	}
	

}
