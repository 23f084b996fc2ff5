/*
 * Stand-in for a simple two-bone IK solver script: only the switch the game turns on and off.
 * Nothing is solved.
 */
using UnityEngine;

public class SimpleIKSolver : MonoBehaviour {
	public bool IsActive = true;
}
