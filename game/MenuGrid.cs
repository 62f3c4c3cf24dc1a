/*
 * Lays out itemList as a grid once in Awake, offsetting each item from its own position right by
 * its column and down by its row.
 */
using UnityEngine;

public class MenuGrid : MonoBehaviour {

	public enum MenuGridState {
		Waiting,
		TrackingTouch
	}

	public Vector3 padding;
	public float rows;
	public float columns;
	public GameObject[] itemList;

	void Awake() {
		// IMPORTANT: item list - MUST be filled in the correct order
		float rowIndex = 0;
		float columnIndex = 0;

		foreach( GameObject item in itemList ) {
			item.transform.position = new Vector3( 
			    item.transform.position.x + columnIndex * padding.x, 
				item.transform.position.y - rowIndex * padding.y, 
				item.transform.position.z
			);
			columnIndex++;
			// With columns 3, items 0–2 take columns 0–2 and item 3 starts row 1.
			if ( columnIndex == columns ) {
				columnIndex = 0;
				rowIndex++;
				// After rows times columns items, placement restarts at the first cell.
				if ( rowIndex == rows ) {
					columnIndex = 0;
					rowIndex = 0;
				}
			} 
		}
	} 
}
