/*
 * Stand-in for the IK plug-in's look-at component: it only holds the point the figure looks at.
 * Nothing is solved.
 */
using UnityEngine;
using System;

namespace RootMotion.FinalIK {
	public class LookAtIK : MonoBehaviour {
		public LookAtTarget solver = new LookAtTarget();
	}

	/// <summary>
	/// The point looked at, in world space.
	/// </summary>
	[Serializable]
	public class LookAtTarget {
		public Vector3 IKPosition = new Vector3(0f, 0f, 0f);
	}
}
