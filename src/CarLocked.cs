/*
 * Holds inspector data for one car: whether it is locked and its price.
 */
using UnityEngine;

public class CarLocked : MonoBehaviour {
	
	public bool carLocked;
	public int carPrice;
	
	public CarLocked () {

	}
}
