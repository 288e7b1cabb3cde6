/*
 * Each test starts a new scene on a deleted prefs file and builds through Scene's text commands:
 * "build" picks a piece, a downward look and a touch at the screen centre place a preview, and
 * "ok" or "cancel" ends it. Validity is read through Green, which also checks that the preview's
 * tint agrees with the OK button. Positions are compared within 0.01 units.
 */
using System.Linq;
using Survival;
using UnityEngine;
using Xunit;

/// <summary>Placing pieces in the example's scene through its touches and buttons.</summary>
public class PlacingTests
{
	public PlacingTests ()
	{
		Scene.New ();
	}

	/// <summary>
	/// Returns null when no preview exists; SingleOrDefault throws if two previews coexist.
	/// </summary>
	static TempBuildingItem Preview ()
	{
		return Object.FindObjectsOfType<TempBuildingItem> ().SingleOrDefault ();
	}

	/// <summary>Whether the preview is valid: green, with the OK button shown.</summary>
	static bool Green ()
	{
		bool shown = Game.Instance.buildingOKButton.gameObject.activeSelf;
		// A valid preview has its first material's _TintColor green channel at exactly 1. Tying
		// that to the button's visibility fails the test if tint and button disagree. A preview
		// must exist here.
		Assert.Equal (shown, Preview ().renderers [0].materials [0].GetColor ("_TintColor").g == 1);
		return shown;
	}

	static void Near (Vector3 expected, Vector3 actual)
	{
		Assert.True (Vector3.Distance (expected, actual) < 0.01f, expected + " expected, was " + actual);
	}

	[Fact]
	public void AFloorThenAWallOnItAreBuiltAndSpent ()
	{
		// Each piece starts with two in stock, so one remains after each OK, as checked below.
		Scene.Run ("give Floor 2", "give Wall 2");
		Scene.Place ("Floor", "0", "3", "0");
		Scene.Place ("Wall", "1", "3", "0");
		// The wall touched at x 1 takes the floor's +x edge, 1.3 from its centre and 0.2 up.
		Near (new Vector3 (0, 0, 0), Scene.Pieces ("Floor").Single ().transform.position);
		Near (new Vector3 (1.3f, 0.2f, 0), Scene.Pieces ("Wall").Single ().transform.position);
		Assert.Equal (1, PlayerController.Instance.inventory.GetPluralItemCount (Items.ItemType.Floor));
		Assert.Equal (1, PlayerController.Instance.inventory.GetPluralItemCount (Items.ItemType.Wall));
		Assert.Equal (Game.GameState.Play, Game.Instance.state);
		Assert.Null (Preview ());
		Assert.False (Game.Instance.buildingOKButton.gameObject.activeSelf);
	}

	[Fact]
	public void FloorsSitOnGentleGroundAndSnapToFreeNeighbourCells ()
	{
		// The touch below (0,4,10) gives a valid floor at (0,1,10), but the touch below (10,5,0)
		// is refused.
		Scene.TouchBelow ("Floor", "0", "4", "10");
		Assert.True (Green ());
		Near (new Vector3 (0, 1, 10), Preview ().transform.position);
		Scene.TouchBelow ("Floor", "10", "5", "0");
		Assert.False (Green ());

		Scene.Run ("cancel");
		Scene.Place ("Floor", "0", "3", "0");
		// A touch at (3,·,0.5) beside the floor at the origin snaps to the neighbouring cell at
		// (3,0,0).
		Scene.TouchBelow ("Floor", "3", "3", "0.5");
		Assert.True (Green ());
		Near (new Vector3 (3, 0, 0), Preview ().transform.position);

		Scene.Run ("cancel");
		// With a bonfire over that cell, a touch near it is red, so an occupied cell is not
		// offered.
		Scene.Place ("Bonfire", "3", "3", "0");
		Scene.TouchBelow ("Floor", "2.5", "3", "0.9");
		Assert.False (Green ());
	}

	[Fact]
	public void WallsWindowsAndDoorsTakeTheNearestFreeEdge ()
	{
		// Around one floor, each piece touched on a different side takes that edge: +z gives yaw
		// 0, +x gives 90, and -z gives 180.
		Scene.Place ("Floor", "0", "3", "0");
		Scene.Place ("Wall", "0", "3", "1");
		Scene.Place ("Window", "1", "3", "0");
		Scene.Place ("Door", "0", "3", "-1");
		Near (new Vector3 (0, 0.2f, 1.3f), Scene.Pieces ("Wall").Single ().transform.position);
		Assert.Equal (0, Scene.Pieces ("Wall").Single ().transform.eulerAngles.y, 2);
		Near (new Vector3 (1.3f, 0.2f, 0), Scene.Pieces ("Window").Single ().transform.position);
		Assert.Equal (90, Scene.Pieces ("Window").Single ().transform.eulerAngles.y, 2);
		Near (new Vector3 (0, 0.2f, -1.3f), Scene.Pieces ("Door").Single ().transform.position);
		Assert.Equal (180, Scene.Pieces ("Door").Single ().transform.eulerAngles.y, 2);

		// The +x edge already holds the window, so a wall there is red.
		Scene.TouchBelow ("Wall", "1", "3", "0");
		Assert.False (Green ());
	}

	[Fact]
	public void RoofsGoOnWallsAndExtendOnlyOverAFloor ()
	{
		Scene.Place ("Floor", "0", "3", "0");
		Scene.Place ("Wall", "1", "3", "0");
		// A roof touched over the wall at x 1.3 centres over the floor at height 3.7.
		Scene.TouchBelow ("Roof", "1.3", "6", "0");
		Assert.True (Green ());
		Near (new Vector3 (0, 3.7f, 0), Preview ().transform.position);
		Scene.Run ("ok");

		// A second roof is red until a floor exists at x 3. It then sits one cell over at
		// (3,3.7,0).
		Scene.TouchBelow ("Roof", "1", "6", "0");
		Assert.False (Green ());
		Scene.Run ("cancel");
		Scene.Place ("Floor", "3", "3", "0");
		Scene.TouchBelow ("Roof", "1", "6", "0");
		Assert.True (Green ());
		Near (new Vector3 (3, 3.7f, 0), Preview ().transform.position);
	}

	[Fact]
	public void BonfiresNeedGroundUnder45DegreesClearOfPieces ()
	{
		// Ground below x 10 takes a bonfire and ground below x -10 does not. Next to the floor, x
		// 2 is blocked and x 3 is clear.
		Scene.TouchBelow ("Bonfire", "10", "5", "0");
		Assert.True (Green ());
		Scene.TouchBelow ("Bonfire", "-10", "7", "0");
		Assert.False (Green ());

		Scene.Run ("cancel");
		Scene.Place ("Floor", "0", "3", "0");
		Scene.TouchBelow ("Bonfire", "2", "3", "0");
		Assert.False (Green ());
		Scene.TouchBelow ("Bonfire", "3", "3", "0");
		Assert.True (Green ());
	}

	[Fact]
	public void OkOnARedPreviewBuildsNothingAndCancelLeavesBuilding ()
	{
		// With one floor in stock, OK on the red preview builds nothing, keeps the item and stays
		// in Building.
		Scene.Run ("give Floor 1");
		Scene.TouchBelow ("Floor", "10", "5", "0");
		Game.Instance.buildingOKButton.onClick.Invoke ();
		Assert.Empty (Scene.Pieces ("Floor"));
		Assert.Equal (1, PlayerController.Instance.inventory.GetPluralItemCount (Items.ItemType.Floor));
		Assert.Equal (Game.GameState.Building, Game.Instance.state);

		Scene.Run ("cancel");
		Assert.Null (Preview ());
		Assert.False (Game.Instance.buildingOKButton.gameObject.activeSelf);
		Assert.Equal (Game.GameState.Play, Game.Instance.state);
	}

	[Fact]
	public void TouchesOnTheCancelAndBuildButtonsMoveNothing ()
	{
		Scene.TouchBelow ("Floor", "0", "3", "0");
		// The touches at (1200,650) and (1200,50) hit the on-screen buttons and leave the preview
		// at the origin. A touch at (1000,650) is not on a button and moves it.
		Scene.Run ("look 5 3 5 90 0", "touch 1200 650", "touch 1200 50");
		Near (Vector3.zero, Preview ().transform.position);
		Scene.Run ("touch 1000 650");
		Assert.NotEqual (0, Preview ().transform.position.x);
	}
}
