/*
 * Lists the item kinds; the last six share their names with the buildable pieces.
 */
namespace Survival
{
	public class Items
	{
		public enum ItemType
		{
			Empty,
			Map,
			Meat,
			Torch,
			Dagger,
			Hammer,
			Axe,
			Spear,
			Bow,
			Wood,
			Stone,
			Bonfire,
			Floor,
			Wall,
			Window,
			Door,
			Roof
		}
	}
}
