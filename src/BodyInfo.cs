/*
 * Stores, for each of thirteen body parts, the last sampled world position and z-axis angle of a
 * Transform, plus how far the part moved and turned since the previous sample. Every nested class
 * has the same four fields and the same Set method, and BodyInfo holds one instance of each, all
 * marked serializable so Unity can store and show them. Each Set call is one sample: it first
 * takes the difference to the stored values and then overwrites them, so calling it once per frame
 * yields per-frame motion.
 */
using System;
using UnityEngine;
[Serializable]
public class BodyInfo {
	/// <summary>
	/// One record per body part; the fields are independent, so the caller decides which Transform
	/// feeds which record.
	/// </summary>
	public BodyInfo.Ass ass;
	public BodyInfo.Spine spine;
	public BodyInfo.Head head;
	public BodyInfo.ShoulderL shoulderL;
	public BodyInfo.ShoulderR shoulderR;
	public BodyInfo.ForearmL forearmL;
	public BodyInfo.ForearmR forearmR;
	public BodyInfo.ThighL thighL;
	public BodyInfo.ThighR thighR;
	public BodyInfo.LegL legL;
	public BodyInfo.LegR legR;
	public BodyInfo.FootL footL;
	public BodyInfo.FootR footR;

	[Serializable]
	public class Ass {
		public Vector3 position;
		/// <summary>
		/// Only the z Euler angle is kept, so rotation about x and y never reaches these records.
		/// </summary>
		public float rotation;
		public Vector3 deltaPosition;
		public float deltaRotation;
		/// <summary>
		/// Needs a non-null Transform; the first call measures from the field defaults, e.g. a limb
		/// at (2,1,0) gives deltaPosition (2,1,0) unless position was set beforehand.
		/// </summary>
		public virtual void Set(Transform limb){
			// Deltas are taken before position and rotation are overwritten; swapping these steps
			// would make every delta zero.
			deltaPosition = (limb.position - position);
			// eulerAngles.z lies in [0,360) and no wrapping is applied, so turning from 350 to 10
			// degrees gives a deltaRotation of -340, not 20.
			deltaRotation = limb.eulerAngles.z - rotation;
			position = limb.position;
			rotation = limb.eulerAngles.z;
		}
	}
	
	[Serializable]
	public class Spine {
		public Vector3 position;
		public float rotation;
		public Vector3 deltaPosition;
		public float deltaRotation;
		public virtual void Set(Transform limb){
			deltaPosition = (limb.position - position);
			deltaRotation = limb.eulerAngles.z - rotation;
			position = limb.position;
			rotation = limb.eulerAngles.z;
		}
	}
	
	[Serializable]
	public class Head {
		public Vector3 position;
		public float rotation;
		public Vector3 deltaPosition;
		public float deltaRotation;
		public virtual void Set(Transform limb){
			deltaPosition = (limb.position - position);
			deltaRotation = limb.eulerAngles.z - rotation;
			position = limb.position;
			rotation = limb.eulerAngles.z;
		}
	}
	
	[Serializable]
	public class ShoulderL {
		public Vector3 position;
		public float rotation;
		public Vector3 deltaPosition;
		public float deltaRotation;
		public virtual void Set(Transform limb){
			deltaPosition = (limb.position - position);
			deltaRotation = limb.eulerAngles.z - rotation;
			position = limb.position;
			rotation = limb.eulerAngles.z;
		}
	}
	
	[Serializable]
	public class ShoulderR {
		public Vector3 position;
		public float rotation;
		public Vector3 deltaPosition;
		public float deltaRotation;
		public virtual void Set(Transform limb){
			deltaPosition = (limb.position - position);
			deltaRotation = limb.eulerAngles.z - rotation;
			position = limb.position;
			rotation = limb.eulerAngles.z;
		}
	}
	
	[Serializable]
	public class ForearmL {
		public Vector3 position;
		public float rotation;
		public Vector3 deltaPosition;
		public float deltaRotation;
		public virtual void Set(Transform limb){
			deltaPosition = (limb.position - position);
			deltaRotation = limb.eulerAngles.z - rotation;
			position = limb.position;
			rotation = limb.eulerAngles.z;
		}
	}
	
	[Serializable]
	public class ForearmR {
		public Vector3 position;
		public float rotation;
		public Vector3 deltaPosition;
		public float deltaRotation;
		public virtual void Set(Transform limb){
			deltaPosition = (limb.position - position);
			deltaRotation = limb.eulerAngles.z - rotation;
			position = limb.position;
			rotation = limb.eulerAngles.z;
		}
	}
	
	[Serializable]
	public class ThighL {
		public Vector3 position;
		public float rotation;
		public Vector3 deltaPosition;
		public float deltaRotation;
		public virtual void Set(Transform limb){
			deltaPosition = (limb.position - position);
			deltaRotation = limb.eulerAngles.z - rotation;
			position = limb.position;
			rotation = limb.eulerAngles.z;
		}
	}
	
	[Serializable]
	public class ThighR {
		public Vector3 position;
		public float rotation;
		public Vector3 deltaPosition;
		public float deltaRotation;
		public virtual void Set(Transform limb){
			deltaPosition = (limb.position - position);
			deltaRotation = limb.eulerAngles.z - rotation;
			position = limb.position;
			rotation = limb.eulerAngles.z;
		}
	}
	
	[Serializable]
	public class LegL {
		public Vector3 position;
		public float rotation;
		public Vector3 deltaPosition;
		public float deltaRotation;
		public virtual void Set(Transform limb){
			deltaPosition = (limb.position - position);
			deltaRotation = limb.eulerAngles.z - rotation;
			position = limb.position;
			rotation = limb.eulerAngles.z;
		}
	}
	
	[Serializable]
	public class LegR {
		public Vector3 position;
		public float rotation;
		public Vector3 deltaPosition;
		public float deltaRotation;
		public virtual void Set(Transform limb){
			deltaPosition = (limb.position - position);
			deltaRotation = limb.eulerAngles.z - rotation;
			position = limb.position;
			rotation = limb.eulerAngles.z;
		}
	}
	
	[Serializable]
	public class FootL {
		public Vector3 position;
		public float rotation;
		public Vector3 deltaPosition;
		public float deltaRotation;
		public virtual void Set(Transform limb){
			deltaPosition = (limb.position - position);
			deltaRotation = limb.eulerAngles.z - rotation;
			position = limb.position;
			rotation = limb.eulerAngles.z;
		}
	}
	
	[Serializable]
	public class FootR {
		public Vector3 position;
		public float rotation;
		public Vector3 deltaPosition;
		public float deltaRotation;
		public virtual void Set(Transform limb){
			deltaPosition = (limb.position - position);
			deltaRotation = limb.eulerAngles.z - rotation;
			position = limb.position;
			rotation = limb.eulerAngles.z;
		}
	}
}
