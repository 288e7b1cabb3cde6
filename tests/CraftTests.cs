/*
 * Checks Craft's recipe list: each entry's type, count, making time and ingredients, with tools
 * first and building pieces after. It also checks that the fifth entry is the very object held in
 * Craft's torch field. Tests in this assembly run one at a time.
 */
using System.Collections.Generic;
using System.Linq;
using Survival;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class CraftTests
{
	[Fact]
	public void RecipesListToolsThenBuildingsWithTheirIngredients ()
	{
		List<CraftingItem> list = Craft.Instance.craftingItemList;
		string[] expected = {
			"Hammer 1 6 Wood1 Stone1", "Axe 1 6 Wood1 Stone1", "Spear 1 8 Wood2 Stone1", "Bow 1 10 Wood4", "Torch 4 2 Wood1",
			"Bonfire 1 4 Wood2 Stone1", "Floor 1 6 Stone4", "Wall 1 4 Wood3", "Window 1 4 Wood3", "Door 1 4 Wood2", "Roof 1 4 Wood2"
		};
		Assert.Equal (expected, list.Select (c => c.type + " " + c.itemCount + " " + c.makingTime + " " +
			string.Join (" ", c.itemIngredients.Select (i => i.Key.ToString () + i.Value))));
		Assert.Same (Craft.Instance.torch, list [4]);
	}
}
