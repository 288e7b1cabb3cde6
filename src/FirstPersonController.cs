/*
 * Turns its object about the vertical axis to a given yaw.
 */
using UnityEngine;

namespace Survival
{
	public class FirstPersonController : MonoBehaviour
	{
		public void SetYRotation (float y)
		{
			transform.rotation = Quaternion.Euler (0, y, 0);
		}
	}
}
