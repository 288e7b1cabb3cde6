/*
 * Makes itself the shared instance on Awake, starting at full health, and owns the player's
 * inventory.
 */
using UnityEngine;

namespace Survival
{
	public class PlayerController : MonoBehaviour
	{
		public static PlayerController Instance;

		public Inventory inventory = new Inventory ();

		public float maxHealth = 100f;

		public float Health { get; set; }

		public float Satiety { get; set; }

		void Awake ()
		{
			Instance = this;
			Health = maxHealth;
		}
	}
}
