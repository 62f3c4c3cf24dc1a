// Part of the plain stand-in for the Unity engine: the camera's perspective projection (60° field of view, screen aspect, near plane 0.3) and the screen.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>
		/// These are fixed here, while Unity lets each camera set its fieldOfView and
		/// nearClipPlane. The aspect below always comes from the Screen size, even when a
		/// targetTexture is set.
		/// </summary>
		const float fieldOfView = 60f, nearClipPlane = 0.3f;

		public RenderTexture targetTexture { get; set; }

		public static Camera main => Host.Live().Where(go => go.tag == "MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
		public static Camera mainCamera => main;

		/// <summary>
		/// Does nothing here, while Unity's Render draws the camera once.
		/// </summary>
		public void Render() { }

		static float aspect => (float)Screen.width / Screen.height;
		static float tanHalf => MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

		// Camera-space direction through a viewport point, scaled to depth 1.
		static Vector3 Through(Vector3 v) => new Vector3((2f * v.x - 1f) * tanHalf * aspect, (2f * v.y - 1f) * tanHalf, 1f);
		static Vector3 ToViewport(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);

		public Ray ViewportPointToRay(Vector3 position)
		{
			var d = transform.rotation * Through(position);
			return new Ray(transform.position + d * nearClipPlane, d);
		}

		public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ToViewport(position));

		public Vector3 ViewportToWorldPoint(Vector3 position) => transform.position + transform.rotation * (Through(position) * position.z);

		public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ToViewport(position));

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			var l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((l.x / (l.z * tanHalf * aspect) + 1f) * 0.5f, (l.y / (l.z * tanHalf) + 1f) * 0.5f, l.z);
		}
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 960;
		public static int height { get; private set; } = 640;
		public static bool fullScreen { get; private set; } = true;
		public static Resolution currentResolution => new Resolution { width = width, height = height };

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}
}
