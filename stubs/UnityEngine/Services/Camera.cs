// Stand-in of Unity's Camera and TransparencySortMode (the engine is not available here).
// Nothing is rendered; the camera does the screen/world maths of a Unity camera that covers the
// whole screen (size from Screen) and looks along its transform's forward (+z), orthographic
// (half height = orthographicSize) or perspective (vertical fieldOfView). A screen point's z is
// the distance in front of the camera, as in Unity.
using System;

namespace UnityEngine
{
	public enum TransparencySortMode
	{
		Default = 0,
		Perspective = 1,
		Orthographic = 2,
	}

	public sealed class Camera : Behaviour
	{
		float m_fAspect = -1f;

		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public TransparencySortMode transparencySortMode { get; set; }

		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;

		/// <summary>Width / height: the screen's unless set.</summary>
		public float aspect
		{
			get { return m_fAspect > 0f ? m_fAspect : (float)pixelWidth / pixelHeight; }
			set { m_fAspect = value; }
		}

		/// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera oCam in Object.FindObjectsOfType<Camera>())
				{
					if (oCam.enabled && oCam.CompareTag("MainCamera"))
						return oCam;
				}
				return null;
			}
		}

		// Half extents of the view at distance z in front of the camera.
		float HalfHeight(float fZ) => orthographic ? orthographicSize : fZ * (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0);

		Vector3 ViewportToLocal(Vector3 v3Viewport)
		{
			float fHalfH = HalfHeight(v3Viewport.z);
			float fHalfW = fHalfH * aspect;
			return new Vector3((v3Viewport.x * 2f - 1f) * fHalfW, (v3Viewport.y * 2f - 1f) * fHalfH, v3Viewport.z);
		}

		Vector3 LocalToViewport(Vector3 v3Local)
		{
			float fHalfH = HalfHeight(v3Local.z);
			float fHalfW = fHalfH * aspect;
			return new Vector3((v3Local.x / fHalfW + 1f) * 0.5f, (v3Local.y / fHalfH + 1f) * 0.5f, v3Local.z);
		}

		Vector3 LocalToWorld(Vector3 v3Local) => transform.position + transform.rotation * v3Local;
		Vector3 WorldToLocal(Vector3 v3World) => Quaternion.Inverse(transform.rotation) * (v3World - transform.position);

		public Vector3 ViewportToWorldPoint(Vector3 position) => LocalToWorld(ViewportToLocal(position));
		public Vector3 WorldToViewportPoint(Vector3 position) => LocalToViewport(WorldToLocal(position));

		public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
		public Vector3 ViewportToScreenPoint(Vector3 position) => new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);

		public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));
		public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));
	}
}
