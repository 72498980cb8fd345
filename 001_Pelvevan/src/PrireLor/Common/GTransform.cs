/*
 * Converts positions between world and screen space through a camera, and estimates how many
 * pixels one world unit spans at a given point, or the reverse.
 */
using UnityEngine;


namespace PrireLor.Common
{
	/// <summary>
	/// 坐标转换工具
	/// </summary>
	public class GTransform
	{
		/// <summary>
		/// 世界坐标转屏幕坐标
		/// </summary>
		public static Vector3 World2ScreenPos(Vector3 pos, Camera cam)
		{
			return cam.WorldToScreenPoint(pos);
		}
		
		/// <summary>
		/// 屏幕坐标转世界坐标
		/// </summary>
		public static Vector3 Screen2WorldPos(Vector3 pos, Camera cam)
		{
			return cam.ScreenToWorldPoint(pos);
		}

		/// <summary>
		/// 世界坐标值缩放到屏幕的放大倍数
		/// </summary>
		public static float World2ScreenScale(Vector3 pos, Camera cam)
		{
			var p1 = World2ScreenPos(pos, cam);
			// Projects a point one world unit to the camera's right; the pixel distance between
			// the two projections is the scale, so 100 pixels apart gives 100.
			var p2 = World2ScreenPos(cam.transform.right + pos, cam);
			return Vector2.Distance(p1, p2);
		}

		/// <summary>
		/// 屏幕坐标值缩放到世界的放大倍数
		/// </summary>
		/// <param name="pos"></param>
		/// <param name="cam"></param>
		/// <returns></returns>
		public static float Screen2WorldScale(Vector3 pos, Camera cam)
		{
			var worldScale = World2ScreenScale(Screen2WorldPos(pos, cam), cam);
			// Inverting gives world units per pixel, so 100 becomes 0.01. ScreenToWorldPoint uses
			// pos.z as the distance from the camera.
			return 1.0f / worldScale;
		}
	}
}
