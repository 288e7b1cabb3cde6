/*
 * Each test starts on a deleted prefs file and builds up state through commands. It then sends
 * "quit" and runs Program.Setup again on the same file, and checks what was loaded. Pieces are
 * snapshot as text with tag, position and Euler angles, so the before and after arrays compare as
 * plain strings.
 */
using System.Globalization;
using System.Linq;
using Survival;
using UnityEngine;
using Xunit;

/// <summary>Quitting, then a fresh scene on the same PlayerPrefs, as the example does.</summary>
public class SavingTests
{
	public SavingTests ()
	{
		Scene.New ();
	}

	/// <summary>
	/// "quit" writes the save and Setup reloads the scene from the same prefs file.
	/// </summary>
	static void Restart ()
	{
		Scene.Run ("quit");
		Program.Setup (Scene.Prefs);
	}

	static string Where (GameObject piece)
	{
		Vector3 p = piece.transform.position, r = piece.transform.eulerAngles;
		// Invariant culture and three decimals keep the strings independent of the current culture
		// and of tiny float differences.
		return string.Format (CultureInfo.InvariantCulture, "{0} {1:F3} {2:F3} {3:F3} {4:F3} {5:F3} {6:F3}", piece.tag, p.x, p.y, p.z, r.x, r.y, r.z);
	}

	static string[] Pieces ()
	{
		string[] tags = { "Floor", "Wall", "Window", "Door", "Roof" };
		// Assert.Equal on arrays compares order too, so pieces must come back in the same order
		// within each tag.
		return tags.SelectMany (tag => Scene.Pieces (tag)).Select (Where).ToArray ();
	}

	static Inventory Inventory ()
	{
		return PlayerController.Instance.inventory;
	}

	[Fact]
	public void BuildingsComeBackWhereTheyStood ()
	{
		// The floor's look has yaw 30, and the roof comes back at (0,3.7,0) with yaw 120.
		Scene.Run ("build Floor", "look 0 3 0 90 30", "touch 640 360", "ok");
		Scene.Place ("Wall", "1", "3", "0");
		Scene.Place ("Window", "-1", "3", "0");
		Scene.Place ("Door", "0", "3", "-1");
		Scene.Place ("Roof", "1.12583", "6", "-0.65");
		string[] before = Pieces ();
		Assert.Equal (5, before.Length);
		Assert.Contains ("Roof 0.000 3.700 0.000 0.000 120.000 0.000", before);

		// Saved where numbers take a decimal comma, loaded where they take a point.
		CultureInfo culture = CultureInfo.CurrentCulture;
		// Saving under de-DE uses decimal commas and loading under the invariant culture expects
		// points; the test's own culture is restored afterwards.
		CultureInfo.CurrentCulture = new CultureInfo ("de-DE");
		Scene.Run ("quit");
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Program.Setup (Scene.Prefs);
		CultureInfo.CurrentCulture = culture;
		Assert.Equal (before, Pieces ());
	}

	[Fact]
	public void ThePlayerComesBackAsHeWas ()
	{
		// A new game starts with a single Dagger as its only item.
		Assert.Equal ("Dagger", Inventory ().inventory.Single ().type.ToString ());
		Scene.Run ("look 2 3 4 90 45", "give Wood 5", "give Stone 2", "give Map 1");
		PlayerController.Instance.Health = 25;
		PlayerController.Instance.Satiety = 7;
		Game.Instance.level.dayTimer = 150;
		// The second restart follows the removal of both Stone. This shows that a stack emptied
		// after a load is gone from the next save as well.
		Restart ();
		Scene.Run ("give Stone -2");
		Restart ();

		Assert.Equal ("(2.00, 3.00, 4.00)", PlayerController.Instance.transform.position.ToString ());
		Assert.Equal (45, PlayerController.Instance.transform.eulerAngles.y, 3);
		Assert.Equal (0.25f * PlayerController.Instance.maxHealth, PlayerController.Instance.Health);
		Assert.Equal (7, PlayerController.Instance.Satiety);
		Assert.Equal (0.25f * Game.Instance.level.dayLength, Game.Instance.level.dayTimer);
		// After both reloads the order is Dagger as a single item, then Map and Wood as stacks; a
		// Map given with count 1 still counts as a stack.
		Assert.Equal (new[] { "Dagger False", "Map True", "Wood True" }, Inventory ().inventory.Select (i => i.type + " " + i.plural));
		Assert.Equal (5, Inventory ().GetPluralItemCount (Items.ItemType.Wood));
	}

	[Fact]
	public void ANewGameWipesTheSaveButKeepsTheSoundSettings ()
	{
		// Music is turned off before the save. After NewGameFlag is saved, Setup loads no pieces
		// and no Wood, but music stays off. Later saves work normally.
		Sounds.MusicEnabled = false;
		Scene.Place ("Floor", "0", "3", "0");
		Scene.Run ("give Wood 3");
		Scene.Run ("quit");
		SavedData.NewGameFlag = true;
		PlayerPrefs.Save ();
		Program.Setup (Scene.Prefs);

		Assert.Empty (Pieces ());
		Assert.Equal (0, Inventory ().GetPluralItemCount (Items.ItemType.Wood));
		Assert.False (Sounds.MusicEnabled);
		Assert.True (Sounds.SoundEnabled);
		Scene.Run ("give Wood 1");
		Restart ();
		Assert.Equal (1, Inventory ().GetPluralItemCount (Items.ItemType.Wood));
	}
}
