/*
 * Persists a game session in PlayerPrefs under fixed string keys: player position, yaw, health,
 * satiety, time of day and inventory counts. Save and Load must agree on every key. Inventory keys
 * come from InventoryPPString, which uses the item name plus a suffix for stackable totals. Health
 * and day time are stored as fractions and scaled back on load. StartNewGame wipes every stored
 * key except the sound settings, and NewGameFlag and MapUsed are persisted switches stored as 1 or
 * -1.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Survival
{
	public class SavedData
	{
		/// <summary>
		/// A missing key defaults to 1, so a fresh install reads as a new game until the flag is
		/// set false.
		/// </summary>
		public static bool NewGameFlag
		{
			get { return PlayerPrefs.GetInt("NewGame", 1) > 0; }
			set { PlayerPrefs.SetInt("NewGame", value ? 1 : -1); }
		}
		public static void StartNewGame()
		{
			bool tempSound = Sounds.SoundEnabled;
			bool tempMusic = Sounds.MusicEnabled;
			// DeleteAll removes every PlayerPrefs key. The sound and music values are read before
			// it and assigned again after it, and NewGame is written as -1 so NewGameFlag reads
			// false afterwards.
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetInt("NewGame", -1);
			Sounds.SoundEnabled = tempSound;
			Sounds.MusicEnabled = tempMusic;
		}

		/// <summary>
		/// Unlike NewGameFlag, a missing key here defaults to -1, so it reads false until set.
		/// </summary>
		public static bool MapUsed
		{
			get { return PlayerPrefs.GetInt("MapUsed", -1) > 0; }
			set { PlayerPrefs.SetInt("MapUsed", value ? 1 : -1); }
		}


		/// <summary>
		/// Writes the current session over any earlier save. The caller must pass a player whose
		/// inventory is set up, and a level whose dayLength is not zero.
		/// </summary>
		public static void Save(PlayerController player, level _level)
		{
			PlayerPrefs.SetFloat("Player_Position_X", player.transform.position.x);
			PlayerPrefs.SetFloat("Player_Position_Y", player.transform.position.y);
			PlayerPrefs.SetFloat("Player_Position_Z", player.transform.position.z);
			// Only the yaw is kept; pitch and roll are not saved.
			PlayerPrefs.SetFloat("Player_Rotation", player.transform.rotation.eulerAngles.y);

			// Stored relative to maxHealth; for example, 75 out of 100 is saved as 0.75. Load
			// multiplies by the maxHealth current at that time.
			PlayerPrefs.SetFloat("Player_Stats_Health", (player.Health / player.maxHealth));
			PlayerPrefs.SetFloat("Player_Stats_Satiety", player.Satiety);

			// Stored as the elapsed fraction of the day; for example, dayTimer 300 with dayLength
			// 1200 is saved as 0.25.
			PlayerPrefs.SetFloat("Day_Time", (_level.dayTimer / _level.dayLength));


			// Single items are counted one per slot, while stackable items are summed by their
			// Count.
			Dictionary<Items.ItemType, int> oneItems = new Dictionary<Items.ItemType, int>();
			Dictionary<Items.ItemType, int> pluralItems = new Dictionary<Items.ItemType, int>();

			// For example, two slots holding an axe store Axe as 2.
			foreach (InventoryItem item in player.inventory.inventory)
			{
				if (!item.plural && item.type != Items.ItemType.Empty)
				{
					if (oneItems.ContainsKey(item.type))
						oneItems[item.type]++;
					else
						oneItems.Add(item.type, 1);
				}
			}
			// For example, Wood stacks of 5 and 3 in separate slots store Wood_Plural as 8.
			foreach (InventoryItem item in player.inventory.inventory)
			{
				if (item.plural && item.type != Items.ItemType.Empty)
				{
					if (pluralItems.ContainsKey(item.type))
						pluralItems[item.type] += item.Count;
					else
						pluralItems.Add(item.type, item.Count);
				}
			}


			// Every type is written as 0 first, so a type dropped since the last save does not come
			// back with its old count.
			foreach (Items.ItemType type in System.Enum.GetValues(typeof(Items.ItemType)))
			{
				// Empty slots are never stored, so they have no key.
				if (type == Items.ItemType.Empty)
					continue;
				PlayerPrefs.SetInt(InventoryPPString(type, false), 0);
				PlayerPrefs.SetInt(InventoryPPString(type, true), 0);
			}

			// Only types actually held overwrite the zeroes written above.
			foreach (KeyValuePair<Items.ItemType, int> pair in oneItems)
			{
				PlayerPrefs.SetInt(InventoryPPString(pair.Key, false), pair.Value);
			}

			foreach (KeyValuePair<Items.ItemType, int> pair in pluralItems)
			{
				PlayerPrefs.SetInt(InventoryPPString(pair.Key, true), pair.Value);
			}




			Debug.Log("_SAVED_");
		}


		/// <summary>
		/// Restores the last save onto the given player and level. Items are added to whatever the
		/// inventory already holds; nothing here clears it first.
		/// </summary>
		public static void Load(PlayerController player, level _level)
		{
			Vector3 pos = new Vector3();
			// Each default is the player's current value, so a missing key leaves the player where
			// it stands.
			pos.x = PlayerPrefs.GetFloat("Player_Position_X", player.transform.position.x);
			pos.y = PlayerPrefs.GetFloat("Player_Position_Y", player.transform.position.y);
			pos.z = PlayerPrefs.GetFloat("Player_Position_Z", player.transform.position.z);
			float rot = PlayerPrefs.GetFloat("Player_Rotation", player.transform.rotation.eulerAngles.y);

			// Without a saved value, health defaults to the full fraction 1 and the day time to
			// the midpoint 0.5.
			float life = PlayerPrefs.GetFloat("Player_Stats_Health", 1f);
			float satiety = PlayerPrefs.GetFloat("Player_Stats_Satiety", player.Satiety);

			FirstPersonController fpsController = player.GetComponent<FirstPersonController>();
			player.transform.position = pos;
			// Yaw is applied through the first-person controller rather than the transform, after
			// the position is set.
			fpsController.SetYRotation(rot);

			// For example, a stored 0.75 with maxHealth 120 gives 90 health.
			player.Health = life * player.maxHealth;

			player.Satiety = satiety;

			_level.dayTimer = _level.dayLength * PlayerPrefs.GetFloat("Day_Time", 0.5f);


			// Loading items one by one type

			Items.ItemType type;
			int oneItemCount;
			int pluralItemCount;

			#region ONE_ITEMS_LOAD
			// Save writes a key for every enum value, but Load reads only the sixteen types listed
			// in each region. A new ItemType needs a block here, a block in the plural region and
			// a case in InventoryPPString.
			type = Items.ItemType.Map;
			oneItemCount = PlayerPrefs.GetInt(InventoryPPString(type, false), 0);
			if (oneItemCount > 0)
				for (int i = 0; i < oneItemCount; i++)
					player.inventory.AddIndividualItem(type);

			type = Items.ItemType.Meat;
			oneItemCount = PlayerPrefs.GetInt(InventoryPPString(type, false), 0);
			if (oneItemCount > 0)
				for (int i = 0; i < oneItemCount; i++)
					player.inventory.AddIndividualItem(type);

			type = Items.ItemType.Torch;
			oneItemCount = PlayerPrefs.GetInt(InventoryPPString(type, false), 0);
			if (oneItemCount > 0)
				for (int i = 0; i < oneItemCount; i++)
					player.inventory.AddIndividualItem(type);

			type = Items.ItemType.Dagger;
			// The only type with a default of 1: with no save yet the player receives one dagger.
			// After any Save, the key exists (0 if no dagger was held), so the default no longer
			// applies.
			oneItemCount = PlayerPrefs.GetInt(InventoryPPString(type, false), 1);
			if (oneItemCount > 0)
				for (int i = 0; i < oneItemCount; i++)
					player.inventory.AddIndividualItem(type);

			type = Items.ItemType.Hammer;
			oneItemCount = PlayerPrefs.GetInt(InventoryPPString(type, false), 0);
			if (oneItemCount > 0)
				for (int i = 0; i < oneItemCount; i++)
					player.inventory.AddIndividualItem(type);

			type = Items.ItemType.Axe;
			oneItemCount = PlayerPrefs.GetInt(InventoryPPString(type, false), 0);
			if (oneItemCount > 0)
				for (int i = 0; i < oneItemCount; i++)
					player.inventory.AddIndividualItem(type);

			type = Items.ItemType.Spear;
			oneItemCount = PlayerPrefs.GetInt(InventoryPPString(type, false), 0);
			if (oneItemCount > 0)
				for (int i = 0; i < oneItemCount; i++)
					player.inventory.AddIndividualItem(type);

			type = Items.ItemType.Bow;
			oneItemCount = PlayerPrefs.GetInt(InventoryPPString(type, false), 0);
			if (oneItemCount > 0)
				for (int i = 0; i < oneItemCount; i++)
					player.inventory.AddIndividualItem(type);

			type = Items.ItemType.Wood;
			oneItemCount = PlayerPrefs.GetInt(InventoryPPString(type, false), 0);
			if (oneItemCount > 0)
				for (int i = 0; i < oneItemCount; i++)
					player.inventory.AddIndividualItem(type);

			type = Items.ItemType.Stone;
			oneItemCount = PlayerPrefs.GetInt(InventoryPPString(type, false), 0);
			if (oneItemCount > 0)
				for (int i = 0; i < oneItemCount; i++)
					player.inventory.AddIndividualItem(type);

			type = Items.ItemType.Bonfire;
			oneItemCount = PlayerPrefs.GetInt(InventoryPPString(type, false), 0);
			if (oneItemCount > 0)
				for (int i = 0; i < oneItemCount; i++)
					player.inventory.AddIndividualItem(type);

			type = Items.ItemType.Floor;
			oneItemCount = PlayerPrefs.GetInt(InventoryPPString(type, false), 0);
			if (oneItemCount > 0)
				for (int i = 0; i < oneItemCount; i++)
					player.inventory.AddIndividualItem(type);

			type = Items.ItemType.Wall;
			oneItemCount = PlayerPrefs.GetInt(InventoryPPString(type, false), 0);
			if (oneItemCount > 0)
				for (int i = 0; i < oneItemCount; i++)
					player.inventory.AddIndividualItem(type);

			type = Items.ItemType.Window;
			oneItemCount = PlayerPrefs.GetInt(InventoryPPString(type, false), 0);
			if (oneItemCount > 0)
				for (int i = 0; i < oneItemCount; i++)
					player.inventory.AddIndividualItem(type);

			type = Items.ItemType.Door;
			oneItemCount = PlayerPrefs.GetInt(InventoryPPString(type, false), 0);
			if (oneItemCount > 0)
				for (int i = 0; i < oneItemCount; i++)
					player.inventory.AddIndividualItem(type);

			type = Items.ItemType.Roof;
			oneItemCount = PlayerPrefs.GetInt(InventoryPPString(type, false), 0);
			if (oneItemCount > 0)
				for (int i = 0; i < oneItemCount; i++)
					player.inventory.AddIndividualItem(type);
			#endregion
			#region PLURAL_ITEMS_LOAD
			// Stackable totals are set in one call with the summed count, not added one at a time.
			// Zero or missing totals are skipped.
			type = Items.ItemType.Map;
			pluralItemCount = PlayerPrefs.GetInt(InventoryPPString(type, true), 0);
			if (pluralItemCount > 0)
				player.inventory.SetPluralItemCount(type, pluralItemCount);

			type = Items.ItemType.Meat;
			pluralItemCount = PlayerPrefs.GetInt(InventoryPPString(type, true), 0);
			if (pluralItemCount > 0)
				player.inventory.SetPluralItemCount(type, pluralItemCount);

			type = Items.ItemType.Torch;
			pluralItemCount = PlayerPrefs.GetInt(InventoryPPString(type, true), 0);
			if (pluralItemCount > 0)
				player.inventory.SetPluralItemCount(type, pluralItemCount);

			type = Items.ItemType.Dagger;
			pluralItemCount = PlayerPrefs.GetInt(InventoryPPString(type, true), 0);
			if (pluralItemCount > 0)
				player.inventory.SetPluralItemCount(type, pluralItemCount);

			type = Items.ItemType.Hammer;
			pluralItemCount = PlayerPrefs.GetInt(InventoryPPString(type, true), 0);
			if (pluralItemCount > 0)
				player.inventory.SetPluralItemCount(type, pluralItemCount);

			type = Items.ItemType.Axe;
			pluralItemCount = PlayerPrefs.GetInt(InventoryPPString(type, true), 0);
			if (pluralItemCount > 0)
				player.inventory.SetPluralItemCount(type, pluralItemCount);

			type = Items.ItemType.Spear;
			pluralItemCount = PlayerPrefs.GetInt(InventoryPPString(type, true), 0);
			if (pluralItemCount > 0)
				player.inventory.SetPluralItemCount(type, pluralItemCount);

			type = Items.ItemType.Bow;
			pluralItemCount = PlayerPrefs.GetInt(InventoryPPString(type, true), 0);
			if (pluralItemCount > 0)
				player.inventory.SetPluralItemCount(type, pluralItemCount);

			type = Items.ItemType.Wood;
			pluralItemCount = PlayerPrefs.GetInt(InventoryPPString(type, true), 0);
			if (pluralItemCount > 0)
				player.inventory.SetPluralItemCount(type, pluralItemCount);

			type = Items.ItemType.Stone;
			pluralItemCount = PlayerPrefs.GetInt(InventoryPPString(type, true), 0);
			if (pluralItemCount > 0)
				player.inventory.SetPluralItemCount(type, pluralItemCount);

			type = Items.ItemType.Bonfire;
			pluralItemCount = PlayerPrefs.GetInt(InventoryPPString(type, true), 0);
			if (pluralItemCount > 0)
				player.inventory.SetPluralItemCount(type, pluralItemCount);

			type = Items.ItemType.Floor;
			pluralItemCount = PlayerPrefs.GetInt(InventoryPPString(type, true), 0);
			if (pluralItemCount > 0)
				player.inventory.SetPluralItemCount(type, pluralItemCount);

			type = Items.ItemType.Wall;
			pluralItemCount = PlayerPrefs.GetInt(InventoryPPString(type, true), 0);
			if (pluralItemCount > 0)
				player.inventory.SetPluralItemCount(type, pluralItemCount);

			type = Items.ItemType.Window;
			pluralItemCount = PlayerPrefs.GetInt(InventoryPPString(type, true), 0);
			if (pluralItemCount > 0)
				player.inventory.SetPluralItemCount(type, pluralItemCount);

			type = Items.ItemType.Door;
			pluralItemCount = PlayerPrefs.GetInt(InventoryPPString(type, true), 0);
			if (pluralItemCount > 0)
				player.inventory.SetPluralItemCount(type, pluralItemCount);

			type = Items.ItemType.Roof;
			pluralItemCount = PlayerPrefs.GetInt(InventoryPPString(type, true), 0);
			if (pluralItemCount > 0)
				player.inventory.SetPluralItemCount(type, pluralItemCount);
			#endregion


			Debug.Log("_LOADED_");
		}



		/// <summary>
		/// Builds the PlayerPrefs key shared by Save and Load. It is the type name, with "_Plural"
		/// appended for stackable totals; for example, Wood with plural true gives "Wood_Plural".
		/// </summary>
		private static string InventoryPPString(Items.ItemType type, bool plural)
		{
			string returnString = string.Empty;
			switch (type)
			{
				case Items.ItemType.Map: returnString = "Map"; break;
				case Items.ItemType.Meat: returnString = "Meat"; break;
				case Items.ItemType.Torch: returnString = "Torch"; break;
				case Items.ItemType.Dagger: returnString = "Dagger"; break;
				case Items.ItemType.Hammer: returnString = "Hammer"; break;
				case Items.ItemType.Axe: returnString = "Axe"; break;
				case Items.ItemType.Spear: returnString = "Spear"; break;
				case Items.ItemType.Bow: returnString = "Bow"; break;
				case Items.ItemType.Wood: returnString = "Wood"; break;
				case Items.ItemType.Stone: returnString = "Stone"; break;
				case Items.ItemType.Bonfire: returnString = "Bonfire"; break;
				case Items.ItemType.Floor: returnString = "Floor"; break;
				case Items.ItemType.Wall: returnString = "Wall"; break;
				case Items.ItemType.Window: returnString = "Window"; break;
				case Items.ItemType.Door: returnString = "Door"; break;
				case Items.ItemType.Roof: returnString = "Roof"; break;

				default: break;
			}
			// The suffix keeps the single-item and stackable counts of one type under separate
			// keys.
			returnString += plural ? "_Plural" : string.Empty;
			return returnString;
		}
	}
}
