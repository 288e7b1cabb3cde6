/*
 * Checks how Inventory keeps single items apart from counted stacks: added daggers never show a
 * stack count, setting Wood's count twice replaces it, and a negative count removes the stack.
 */
using Survival;
using Xunit;

public class InventoryTests
{
	[Fact]
	public void SingleItemsTakeASlotEachAndEachTypeHasOneStack ()
	{
		Inventory inventory = new Inventory ();
		inventory.AddIndividualItem (Items.ItemType.Dagger);
		inventory.AddIndividualItem (Items.ItemType.Dagger);
		Assert.Equal (0, inventory.GetPluralItemCount (Items.ItemType.Dagger));

		inventory.SetPluralItemCount (Items.ItemType.Wood, 5);
		inventory.SetPluralItemCount (Items.ItemType.Wood, 3);
		Assert.Equal (3, inventory.GetPluralItemCount (Items.ItemType.Wood));
		// Two daggers plus one Wood entry make 3, so the second SetPluralItemCount updated the
		// existing stack instead of adding another.
		Assert.Equal (3, inventory.inventory.Count);

		inventory.SetPluralItemCount (Items.ItemType.Wood, -1);
		Assert.Equal (0, inventory.GetPluralItemCount (Items.ItemType.Wood));
		Assert.DoesNotContain (inventory.inventory, item => item.type == Items.ItemType.Wood);
		Assert.All (inventory.inventory, item => Assert.False (item.plural));
	}
}
