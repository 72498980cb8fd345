/*
 * Pushes the player's ball along the fan's forward axis while it stays inside the fan's trigger,
 * with a strength chosen by how far the ball is from the fan.
 */
using UnityEngine;
using Pelvevan.Main;

namespace Pelvevan.BallColliderBall{
	/// <summary> 风扇基类 </summary>
	public class FanBase : MonoBehaviour
	{
		public float wind_1;
		public float wind_2;
		public float wind_3;

		public BallGameManage ballGameManage => FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;

		private BoxCollider boxCollider;
		private float distance;

		void Start()
		{
			boxCollider = GetComponent<BoxCollider>();
			distance = (boxCollider.center.z + boxCollider.size.z) / 3F;
		}

		private void OnTriggerStay(Collider other)
		{
			if (ballGameManage.isPause) return;

			if (other.tag != BallConst.Tag_Player) return;
			BallInputBase ballInput = other.GetComponent<BallInputBase>();
			// This local shadows the band-width field, which is why AddForce reads the field as
			// this.distance.
			float distance = Vector3.Distance(transform.position, other.transform.position);
			
			AddForce(ballInput, distance);
		}

		private void AddForce(BallInputBase ballInput, float distance)
		{
			// Band number from distance: with a band width of 2, a ball 4.5 away gives (int)2.25 +
			// 1 = 3 and gets wind_3. Balls three or more bands away fall to the default and get
			// wind_1 again.
			int level = (int)(distance / this.distance) + 1;
			switch (level)
			{
				case 1:
					ballInput.AddForce(transform.forward * wind_1);
					break;
				case 2:
					ballInput.AddForce(transform.forward * wind_2);
					break;
				case 3:
					ballInput.AddForce(transform.forward * wind_3);
					break;
				default:
					ballInput.AddForce(transform.forward * wind_1);
					break;
			}
		}
	}
}
