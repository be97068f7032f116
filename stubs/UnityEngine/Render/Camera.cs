// Stand-in for Unity's Camera: records its settings and projects points with a plain perspective (or orthographic) view of the 640x1136 screen.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		// The first enabled camera tagged MainCamera, else the first enabled one.
		public static Camera main
		{
			get
			{
				var all = FindObjectsOfType<Camera>();
				return Array.Find(all, c => c.enabled && c.tag == "MainCamera") ?? Array.Find(all, c => c.enabled);
			}
		}
		// Nothing renders here, so the camera "rendering" is always the main one.
		public static Camera current => main;

		public Color backgroundColor { get; set; }
		public CameraClearFlags clearFlags { get; set; }
		public int cullingMask { get; set; } = -1;
		public float depth { get; set; }
		public float fieldOfView { get; set; } = 60;
		public float[] layerCullDistances { get; set; } = new float[32];
		public float nearClipPlane { get; set; } = 0.3f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);

		// Camera space looks down -z, as in Unity.
		public Matrix4x4 cameraToWorldMatrix
		{
			get
			{
				Vector3 r = transform.right, u = transform.up, f = -transform.forward, p = transform.position;
				return new Matrix4x4 { m00 = r.x, m10 = r.y, m20 = r.z, m01 = u.x, m11 = u.y, m21 = u.z, m02 = f.x, m12 = f.y, m22 = f.z, m03 = p.x, m13 = p.y, m23 = p.z, m33 = 1 };
			}
		}

		// Half width and height of the view at distance z.
		Vector2 Half(float z)
		{
			float h = orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector2(h * Screen.width * rect.width / (Screen.height * rect.height), h);
		}

		Vector3 ViewportToWorld(Vector3 v)
		{
			var h = Half(v.z);
			return transform.position + transform.rotation * new Vector3((v.x - 0.5f) * 2 * h.x, (v.y - 0.5f) * 2 * h.y, v.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			var l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			var h = Half(l.z);
			return new Vector3(0.5f + 0.5f * l.x / h.x, 0.5f + 0.5f * l.y / h.y, l.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position) =>
			new Vector3((position.x - rect.x * Screen.width) / (rect.width * Screen.width), (position.y - rect.y * Screen.height) / (rect.height * Screen.height), position.z);

		public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorld(ScreenToViewportPoint(position));

		// From the near plane, away from the eye.
		public Ray ViewportPointToRay(Vector3 position)
		{
			position.z = nearClipPlane;
			var o = ViewportToWorld(position);
			return new Ray(o, orthographic ? transform.forward : (o - transform.position).normalized);
		}

		public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewportPoint(position));
	}

	public enum CameraClearFlags { SolidColor = 2 }
}
