using System.IO;
using System.Linq;
using Survival;
using UnityEngine;
using Xunit;

/// <summary>Placing pieces in the example's scene, with touches at the screen's centre.</summary>
public class PlacingTests
{
	public static readonly string Prefs = Path.Combine (Path.GetTempPath (), "survival-tests.prefs");

	public PlacingTests ()
	{
		NewScene ();
	}

	/// <summary>The example's scene on a PlayerPrefs file that does not exist yet.</summary>
	public static void NewScene ()
	{
		File.Delete (Prefs);
		Program.Setup (Prefs);
	}

	public static void Run (params string[] lines)
	{
		foreach (string line in lines)
			Program.Command (line);
	}

	/// <summary>Looks straight down from x y z and touches the middle of the screen.</summary>
	static void TouchBelow (string type, string x, string y, string z)
	{
		Run ("build " + type, "look " + x + " " + y + " " + z + " 90 0", "touch 640 360");
	}

	public static void Place (string type, string x, string y, string z)
	{
		TouchBelow (type, x, y, z);
		Run ("ok");
	}

	static TempBuildingItem Preview ()
	{
		return Object.FindObjectsOfType<TempBuildingItem> ().SingleOrDefault ();
	}

	/// <summary>Whether the preview is valid: green, with the OK button shown.</summary>
	static bool Green ()
	{
		bool shown = Game.Instance.buildingOKButton.gameObject.activeSelf;
		Assert.Equal (shown, Preview ().renderers [0].materials [0].GetColor ("_TintColor").g == 1);
		return shown;
	}

	public static GameObject[] Pieces (string tag)
	{
		return Object.FindObjectsOfType<BoxCollider> ().Select (c => c.gameObject).Where (g => g.tag == tag).ToArray ();
	}

	static void Near (Vector3 expected, Vector3 actual)
	{
		Assert.True (Vector3.Distance (expected, actual) < 0.01f, expected + " expected, was " + actual);
	}

	[Fact]
	public void AFloorThenAWallOnItAreBuiltAndSpent ()
	{
		Run ("give Floor 2", "give Wall 2");
		Place ("Floor", "0", "3", "0");
		Place ("Wall", "1", "3", "0");
		Near (new Vector3 (0, 0, 0), Pieces ("Floor").Single ().transform.position);
		Near (new Vector3 (1.3f, 0.2f, 0), Pieces ("Wall").Single ().transform.position);
		Assert.Equal (1, PlayerController.Instance.inventory.GetPluralItemCount (Items.ItemType.Floor));
		Assert.Equal (1, PlayerController.Instance.inventory.GetPluralItemCount (Items.ItemType.Wall));
		Assert.Equal (Game.GameState.Play, Game.Instance.state);
		Assert.Null (Preview ());
		Assert.False (Game.Instance.buildingOKButton.gameObject.activeSelf);
	}

	[Fact]
	public void FloorsSitOnGentleGroundAndSnapToFreeNeighbourCells ()
	{
		TouchBelow ("Floor", "0", "4", "10");
		Assert.True (Green ());
		Near (new Vector3 (0, 1, 10), Preview ().transform.position);
		TouchBelow ("Floor", "10", "5", "0");
		Assert.False (Green ());

		Run ("cancel");
		Place ("Floor", "0", "3", "0");
		TouchBelow ("Floor", "3", "3", "0.5");
		Assert.True (Green ());
		Near (new Vector3 (3, 0, 0), Preview ().transform.position);

		Run ("cancel");
		Place ("Bonfire", "3", "3", "0");
		TouchBelow ("Floor", "2.5", "3", "0.9");
		Assert.False (Green ());
	}

	[Fact]
	public void WallsWindowsAndDoorsTakeTheNearestFreeEdge ()
	{
		Place ("Floor", "0", "3", "0");
		Place ("Wall", "0", "3", "1");
		Place ("Window", "1", "3", "0");
		Place ("Door", "0", "3", "-1");
		Near (new Vector3 (0, 0.2f, 1.3f), Pieces ("Wall").Single ().transform.position);
		Assert.Equal (0, Pieces ("Wall").Single ().transform.eulerAngles.y, 2);
		Near (new Vector3 (1.3f, 0.2f, 0), Pieces ("Window").Single ().transform.position);
		Assert.Equal (90, Pieces ("Window").Single ().transform.eulerAngles.y, 2);
		Near (new Vector3 (0, 0.2f, -1.3f), Pieces ("Door").Single ().transform.position);
		Assert.Equal (180, Pieces ("Door").Single ().transform.eulerAngles.y, 2);

		TouchBelow ("Wall", "1", "3", "0");
		Assert.False (Green ());
	}

	[Fact]
	public void RoofsGoOnWallsAndExtendOnlyOverAFloor ()
	{
		Place ("Floor", "0", "3", "0");
		Place ("Wall", "1", "3", "0");
		TouchBelow ("Roof", "1.3", "6", "0");
		Assert.True (Green ());
		Near (new Vector3 (0, 3.7f, 0), Preview ().transform.position);
		Run ("ok");

		TouchBelow ("Roof", "1", "6", "0");
		Assert.False (Green ());
		Run ("cancel");
		Place ("Floor", "3", "3", "0");
		TouchBelow ("Roof", "1", "6", "0");
		Assert.True (Green ());
		Near (new Vector3 (3, 3.7f, 0), Preview ().transform.position);
	}

	[Fact]
	public void BonfiresNeedGroundUnder45DegreesClearOfPieces ()
	{
		TouchBelow ("Bonfire", "10", "5", "0");
		Assert.True (Green ());
		TouchBelow ("Bonfire", "-10", "7", "0");
		Assert.False (Green ());

		Run ("cancel");
		Place ("Floor", "0", "3", "0");
		TouchBelow ("Bonfire", "2", "3", "0");
		Assert.False (Green ());
		TouchBelow ("Bonfire", "3", "3", "0");
		Assert.True (Green ());
	}

	[Fact]
	public void OkOnARedPreviewBuildsNothingAndCancelLeavesBuilding ()
	{
		Run ("give Floor 1");
		TouchBelow ("Floor", "10", "5", "0");
		Game.Instance.buildingOKButton.onClick.Invoke ();
		Assert.Empty (Pieces ("Floor"));
		Assert.Equal (1, PlayerController.Instance.inventory.GetPluralItemCount (Items.ItemType.Floor));
		Assert.Equal (Game.GameState.Building, Game.Instance.state);

		Run ("cancel");
		Assert.Null (Preview ());
		Assert.False (Game.Instance.buildingOKButton.gameObject.activeSelf);
		Assert.Equal (Game.GameState.Play, Game.Instance.state);
	}

	[Fact]
	public void TouchesOnTheCancelAndBuildButtonsMoveNothing ()
	{
		TouchBelow ("Floor", "0", "3", "0");
		Run ("look 5 3 5 90 0", "touch 1200 650", "touch 1200 50");
		Near (Vector3.zero, Preview ().transform.position);
		Run ("touch 1000 650");
		Assert.NotEqual (0, Preview ().transform.position.x);
	}
}
