/*
 * Holds a day timer and a day length, both public floats.
 */
using UnityEngine;

namespace Survival
{
	public class level : MonoBehaviour
	{
		public float dayTimer;

		public float dayLength;
	}
}
