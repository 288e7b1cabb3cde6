using System.Collections.Generic;

namespace Survival
{
	/// <summary>
	/// The player's slots: single items one a slot, and one stack a type for plural items.
	/// </summary>
	public class Inventory
	{
		public List<InventoryItem> inventory = new List<InventoryItem> ();

		public void AddIndividualItem (Items.ItemType type)
		{
			inventory.Add (new InventoryItem (type, false, 1));
		}

		public int GetPluralItemCount (Items.ItemType type)
		{
			InventoryItem stack = inventory.Find (item => item.plural && item.type == type);
			return stack == null ? 0 : stack.Count;
		}

		/// <summary>
		/// The stack of the type holds count afterwards; at 0 or less it is gone.
		/// </summary>
		public void SetPluralItemCount (Items.ItemType type, int count)
		{
			inventory.RemoveAll (item => item.plural && item.type == type);
			if (count > 0) {
				inventory.Add (new InventoryItem (type, true, count));
			}
		}
	}

	public class InventoryItem
	{
		public Items.ItemType type;
		public bool plural;
		public int Count { get; set; }

		public InventoryItem (Items.ItemType _type, bool _plural, int count)
		{
			type = _type;
			plural = _plural;
			Count = count;
		}
	}
}
