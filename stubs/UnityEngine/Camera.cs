// Stand-in for Unity's Camera: a perspective camera on a portrait 720 x 1280 screen; nothing is rendered.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		/// <summary>
		/// Fixed at 720 by 1280 here, whatever the window; Unity gives the camera's real pixel
		/// size.
		/// </summary>
		public int pixelWidth { get { return 720; } }
		public int pixelHeight { get { return 1280; } }
		public float aspect { get { return (float)pixelWidth / pixelHeight; } }

		public static Camera main
		{
			get {
				foreach (GameObject go in Runtime.objects)
					if (go.tag == "MainCamera" && go.activeInHierarchy && !go.destroyed) {
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}

		float HalfHeight { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		public Ray ScreenPointToRay(Vector3 position)
		{
			float x = (position.x / pixelWidth * 2 - 1) * HalfHeight * aspect;
			float y = (position.y / pixelHeight * 2 - 1) * HalfHeight;
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float x = local.x / local.z / (HalfHeight * aspect), y = local.y / local.z / HalfHeight;
			return new Vector3((x + 1) * 0.5f * pixelWidth, (y + 1) * 0.5f * pixelHeight, local.z);
		}
	}
}
