// Stand-in of Unity's Physics ray casts, RaycastHit, Collider and BoxCollider (the engine is not
// available here). Rays are tested against the world box of every enabled BoxCollider on an active
// object: transform.position + center * lossyScale, size * lossyScale, rotation ignored. As in
// Unity, the direction need not be normalised, a ray that starts inside a box does not hit it,
// and distances are measured along the normalised direction; hits come nearest first.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}

	public class Collider : Component
	{
		bool m_bEnabled = true;

		public bool enabled
		{
			get { return m_bEnabled; }
			set { m_bEnabled = value; }
		}

		/// <summary>The world-space box of the collider (empty for the base class).</summary>
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 v3Scale = transform.lossyScale;
				Vector3 v3Size = Vector3.Scale(size, v3Scale);
				v3Size = new Vector3(Math.Abs(v3Size.x), Math.Abs(v3Size.y), Math.Abs(v3Size.z));
				return new Bounds(transform.position + Vector3.Scale(center, v3Scale), v3Size);
			}
		}
	}

	public sealed class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance) => RaycastAll(origin, direction, distance, DefaultRaycastLayers);

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			var lHits = new List<RaycastHit>();
			if (direction.sqrMagnitude == 0f)
				return lHits.ToArray();
			Vector3 v3Dir = direction.normalized;
			foreach (BoxCollider oBox in Object.FindObjectsOfType<BoxCollider>())
			{
				if (!oBox.enabled || (layerMask & (1 << oBox.gameObject.layer)) == 0)
					continue;
				if (IntersectBox(oBox.bounds, origin, v3Dir, out float fDist) && fDist <= distance)
					lHits.Add(new RaycastHit { collider = oBox, distance = fDist, point = origin + v3Dir * fDist });
			}
			lHits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return lHits.ToArray();
		}

		/// <summary>Slab test; false when the origin is inside the box or the box is behind.</summary>
		static bool IntersectBox(Bounds oBox, Vector3 v3Origin, Vector3 v3Dir, out float fEnter)
		{
			fEnter = float.NegativeInfinity;
			float fExit = float.PositiveInfinity;
			Vector3 v3Min = oBox.min, v3Max = oBox.max;
			for (int iAxis = 0; iAxis < 3; iAxis++)
			{
				float fO = v3Origin[iAxis], fD = v3Dir[iAxis], fMin = v3Min[iAxis], fMax = v3Max[iAxis];
				if (fD == 0f)
				{
					if (fO < fMin || fO > fMax)
						return false;
					continue;
				}
				float fT1 = (fMin - fO) / fD, fT2 = (fMax - fO) / fD;
				if (fT1 > fT2)
				{
					float fSwap = fT1; fT1 = fT2; fT2 = fSwap;
				}
				fEnter = Math.Max(fEnter, fT1);
				fExit = Math.Min(fExit, fT2);
				if (fEnter > fExit)
					return false;
			}
			return fEnter >= 0f;
		}
	}
}
