/*
 * At start, makes each cell of the attached UIGrid one screen wide and asks the grid to
 * reposition.
 */
using UnityEngine;

public class GridScale : MonoBehaviour {

    UIGrid grid;
	
	void Start () 
	{
        grid = GetComponent<UIGrid>();
         if(grid)
         {
            grid.cellWidth = Screen.width;
            grid.repositionNow = true;
         }
	}
}
