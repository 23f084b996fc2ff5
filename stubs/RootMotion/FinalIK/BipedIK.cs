/*
 * Stand-in for the full-body IK plug-in's biped component: it only holds the solver targets the
 * game reads and writes (hands and feet, pelvis, spine); the pelvis rotation follows its target
 * transform each frame. Nothing is solved.
 */
using UnityEngine;
using System;

namespace RootMotion.FinalIK {
	public class BipedIK : MonoBehaviour {
		public BipedIKSolvers solvers = new BipedIKSolvers();

		// The pelvis constraint follows its target's rotation, when it has one.
		void Update () {
			if (solvers.pelvis.target != null) solvers.pelvis.rotationConstraint.rotation = solvers.pelvis.target.rotation;
		}
	}

	/// <summary>
	/// The targets of the biped's solvers.
	/// </summary>
	[Serializable]
	public class BipedIKSolvers {
		public BipedLimbTarget leftFoot = new BipedLimbTarget();
		public BipedLimbTarget rightFoot = new BipedLimbTarget();
		public BipedLimbTarget leftHand = new BipedLimbTarget();
		public BipedLimbTarget rightHand = new BipedLimbTarget();
		public BipedPelvisTarget pelvis = new BipedPelvisTarget();
		public BipedSpineTarget spine = new BipedSpineTarget();
	}

	/// <summary>
	/// Where a hand or foot is pulled to, and how it is turned.
	/// </summary>
	[Serializable]
	public class BipedLimbTarget {
		public Vector3 IKPosition = new Vector3(0f, 0f, 0f);
		public Quaternion IKRotation = new Quaternion(0f, 0f, 0f, 1f);
	}

	/// <summary>
	/// The pelvis is held by a position and a rotation constraint; the rotation follows target.
	/// </summary>
	[Serializable]
	public class BipedPelvisTarget {
		public Transform target;
		public BipedPositionConstraint positionConstraint = new BipedPositionConstraint();
		public BipedRotationConstraint rotationConstraint = new BipedRotationConstraint();
	}

	[Serializable]
	public class BipedPositionConstraint {
		public Vector3 position = new Vector3(0f, 0f, 0f);
	}

	[Serializable]
	public class BipedRotationConstraint {
		public Quaternion rotation = new Quaternion(0f, 0f, 0f, 1f);
	}

	/// <summary>
	/// Where the top of the spine is pulled to.
	/// </summary>
	[Serializable]
	public class BipedSpineTarget {
		public Vector3 IKPosition = new Vector3(0f, 0f, 0f);
	}
}
