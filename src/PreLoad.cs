/*
 * Holder for the frames Save_Worm.SaveClone hands over.
 */
using UnityEngine;

public class PreLoad : MonoBehaviour {
	public SaveArray1[] testArray;
}
