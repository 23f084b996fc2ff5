/*
 * One frame's pose. savePositions holds the IK handles' positions in IKobjects order with the
 * Shadow's scale after them, saveIKRotation the hip's (or pelvis') rotation, saveRotations the
 * Rotatable joints' local rotations plus one extra entry, and tsavePositions/tsaveRotations every
 * transform under Hip_Joint. total is only kept in entry 0: the number of frames.
 */
using UnityEngine;

public class SaveArray1 {
	public string name;
	public int total;
	public Vector3[] savePositions;
	public Quaternion[] saveRotations;
	public Quaternion saveIKRotation;
	public Vector3[] tsavePositions;
	public Quaternion[] tsaveRotations;
	
	public SaveArray1 (){
		name = string.Empty;
		total = 0;
		savePositions = new Vector3[10];		//robot: 8 IK objects and the Shadow's scale
		saveRotations = new Quaternion[50];		//Rotatable joints and one more
		saveIKRotation = new Quaternion(0,0,0,1);
		tsavePositions = new Vector3[50];		//every transform under Hip_Joint
		tsaveRotations = new Quaternion[50];
	}
}
