/*
 * Spins the object about the world y axis each frame at m_rotateSpeed degrees per second,
 * independent of frame rate.
 */
using UnityEngine;

namespace DynamicShadowProjector.Sample
{
	/// <summary>
	/// Rotation on y axis
	/// </summary>
	public class Rotate : MonoBehaviour
	{
		public				float				m_rotateSpeed = 90f;

		void Update()
		{
			transform.rotation = Quaternion.AngleAxis( this.m_rotateSpeed * Time.deltaTime, Vector3.up ) * transform.rotation;
		}
	}
}
