/*
 * Holds the crafting recipes. Each CraftingItem records the item type it produces, how many one
 * craft yields, a making time, and the ingredient types with their amounts. Craft builds all
 * eleven recipes in its constructor and also gathers them, in a fixed order, into
 * craftingItemList. The static Instance property lazily creates one shared Craft and returns it on
 * every later access.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Survival
{
	#region CRAFT
	public class Craft
	{
		/// <summary>
		/// Backing field for Instance. It stays null until the first read of Instance.
		/// </summary>
		private static Craft instance;
		public CraftingItem hammer;
		public CraftingItem axe;
		public CraftingItem spear;
		public CraftingItem bow;
		public CraftingItem torch;
		public CraftingItem bonfire;
		public CraftingItem floor;
		public CraftingItem wall;
		public CraftingItem window;
		public CraftingItem door;
		public CraftingItem roof;
		/// <summary>
		/// Holds the same objects as the named fields, so changing a recipe through one is seen
		/// through the other.
		/// </summary>
		public List<CraftingItem> craftingItemList;

		public Craft()
		{
			hammer = new CraftingItem(Items.ItemType.Hammer, 1, 6f);
			hammer.itemIngredients.Add(Items.ItemType.Wood, 1);
			hammer.itemIngredients.Add(Items.ItemType.Stone, 1);

			axe = new CraftingItem(Items.ItemType.Axe, 1, 6f);
			axe.itemIngredients.Add(Items.ItemType.Wood, 1);
			axe.itemIngredients.Add(Items.ItemType.Stone, 1);

			spear = new CraftingItem(Items.ItemType.Spear, 1, 8f);
			spear.itemIngredients.Add(Items.ItemType.Wood, 2);
			spear.itemIngredients.Add(Items.ItemType.Stone, 1);

			bow = new CraftingItem(Items.ItemType.Bow, 1, 10f);
			bow.itemIngredients.Add(Items.ItemType.Wood, 4);

			// The only recipe with a yield above one: one wood makes four torches.
			torch = new CraftingItem(Items.ItemType.Torch, 4, 2f);
			torch.itemIngredients.Add(Items.ItemType.Wood, 1);


			bonfire = new CraftingItem(Items.ItemType.Bonfire, 1, 4f);
			bonfire.itemIngredients.Add(Items.ItemType.Wood, 2);
			bonfire.itemIngredients.Add(Items.ItemType.Stone, 1);

			floor = new CraftingItem(Items.ItemType.Floor, 1, 6f);
			floor.itemIngredients.Add(Items.ItemType.Stone, 4);
			wall = new CraftingItem(Items.ItemType.Wall, 1, 4f);
			wall.itemIngredients.Add(Items.ItemType.Wood, 3);
			window = new CraftingItem(Items.ItemType.Window, 1, 4f);
			window.itemIngredients.Add(Items.ItemType.Wood, 3);
			door = new CraftingItem(Items.ItemType.Door, 1, 4f);
			door.itemIngredients.Add(Items.ItemType.Wood, 2);
			roof = new CraftingItem(Items.ItemType.Roof, 1, 4f);
			roof.itemIngredients.Add(Items.ItemType.Wood, 2);


			// Tools and weapons are added first, then the building pieces, giving 11 entries in
			// this order.
			craftingItemList = new List<CraftingItem>();
			craftingItemList.Add(hammer);
			craftingItemList.Add(axe);
			craftingItemList.Add(spear);
			craftingItemList.Add(bow);
			craftingItemList.Add(torch);

			craftingItemList.Add(bonfire);
			craftingItemList.Add(floor);
			craftingItemList.Add(wall);
			craftingItemList.Add(window);
			craftingItemList.Add(door);
			craftingItemList.Add(roof);
		}

		public static Craft Instance
		{
			get
			{
				// Only the first access constructs. Every later access returns the same object,
				// but the public constructor can still make separate Craft objects with their own
				// recipe copies.
				if (instance == null)
				{
					instance = new Craft();
				}
				return instance;
			}
		}
	}
	#endregion

	public class CraftingItem
	{
		public Items.ItemType type; //тип предмета
		/// <summary>
		/// Keyed by ingredient type with the amount needed. Dictionary.Add throws if the same type
		/// is added twice, so each ingredient appears once per recipe.
		/// </summary>
		public Dictionary<Items.ItemType, int> itemIngredients; //составляющие предмета
		public int itemCount; //количество
		public float makingTime; //время изготовления

		public CraftingItem(Items.ItemType _type, int count, float _time)
		{
			type = _type;
			itemCount = count;
			makingTime = _time;
			// Every recipe starts with no ingredients, and the caller adds them after
			// construction.
			itemIngredients = new Dictionary<Items.ItemType, int>();
		}
	}
}
