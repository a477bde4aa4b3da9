using UnityEngine;

public class ItemChooser : MonoBehaviour
{
	/// <summary>
	/// This is set from outside by ItemSelection; this class only logs physics events.
	/// </summary>
	private GameObject currentItemSelected;//a reference to the Item that we are hovering or choose/clicked, the one that is showing its information in the right
	public PartSelectionWindow partSelectionWindow;
	 
	public GameObject CurrentSelectedItem
	{
		get
		{
			return currentItemSelected;
		}
		set
		{
			currentItemSelected = value;
		}
	}

	private void OnCollisionEnter(Collision other)
	{
		Debug.Log("Entered Collision");
	}

	void OnTriggerEnter(Collider other)
	{		
		Debug.Log(other + " Entered Trigger");
	}
	
	void OnTriggerExit(Collider other)
	{
		Debug.Log(other.name + "Exited Item Trigger");
	}
}
