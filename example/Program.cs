/*
 * Runs the game from a console. Setup builds the scene an editor would hold: sloped terrain boxes,
 * the player, a camera looking down, and the level, game and building objects. For each building
 * piece it also keeps a template and a translucent preview in Resources. It then runs one frame so
 * that every Start has run. Main passes each input line to Command, which sets input or game
 * state, runs a frame only for a touch, and prints the previews, the OK button, the placed pieces
 * and the inventory. End of input counts as quit, which sends OnApplicationQuit to every behaviour
 * before PlayerPrefs is written to the file named by the first argument.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace Survival
{
	/// <summary>
	/// Plays the engine's part: lays out the scene as the editor would, keeps PlayerPrefs in a
	/// file, and turns commands read from standard input into frames, touches and button presses.
	/// </summary>
	public static class Program
	{
		/// <summary>
		/// Shared by Setup, Look and Command. Look moves the camera onto the player, so Setup must
		/// create both before any look command.
		/// </summary>
		static GameObject player;
		static GameObject camera;

		public static void Main (string[] args)
		{
			Setup (args.Length > 0 ? args [0] : "prefs.txt");
			string line;
			do {
				// ReadLine gives null at end of input, and that is treated as quit, so the prefs
				// file is still written.
				line = Console.ReadLine ();
			} while (Command (line ?? "quit"));
		}

		public static void Setup (string prefsFile)
		{
			// Empties the scene, so Setup can run again on a fresh one; the Prefab calls below
			// simply overwrite the Resources entries.
			Engine.Clear ();
			// Opened before any component exists, because AddComponent runs Awake at once and
			// Game.Awake already consults SavedData.
			PlayerPrefs.Open (prefsFile);
			// Touch positions are pixels on this screen: touch 640 360 is its centre, which
			// ScreenPointToRay turns into a ray straight along the camera's view.
			Screen.width = 1280;
			Screen.height = 720;

			// Terrain on layer 8: flat ground whose top is y = 0, then slopes of 5, 30 and 60 degrees.
			Box ("Ground", new Vector3 (0, 0, 0), Quaternion.identity, new Vector3 (100, 1, 100), 8, false);
			// Each slope is turned about Z, so its top face passes through its position and climbs
			// toward positive X.
			Box ("Gentle slope", new Vector3 (0, 1, 10), Quaternion.Euler (0, 0, 5), new Vector3 (10, 1, 10), 8, false);
			Box ("Hillside", new Vector3 (10, 2, 0), Quaternion.Euler (0, 0, 30), new Vector3 (10, 1, 10), 8, false);
			Box ("Bank", new Vector3 (-10, 4, 0), Quaternion.Euler (0, 0, 60), new Vector3 (10, 1, 10), 8, false);

			// Wall, Window and Door share one size, so only the tag that PrintScene shows tells
			// their pieces apart.
			Prefab ("Bonfire", new Vector3 (1, 0.5f, 1));
			Prefab ("Floor", new Vector3 (3, 0.2f, 3));
			Prefab ("Wall", new Vector3 (3, 3.5f, 0.2f));
			Prefab ("Window", new Vector3 (3, 3.5f, 0.2f));
			Prefab ("Door", new Vector3 (3, 3.5f, 0.2f));
			Prefab ("Roof", new Vector3 (3, 0.2f, 3));

			// PlayerController's Awake runs inside AddComponent and makes it the Instance that
			// give and PrintScene read.
			player = new GameObject ("Player");
			player.AddComponent<PlayerController> ();
			player.AddComponent<FirstPersonController> ();
			camera = new GameObject ("Camera");
			// Camera.main looks for this tag.
			camera.tag = "MainCamera";
			camera.AddComponent<Camera> ();
			// Pitch 90 turns the camera's forward (0, 0, 1) into (0, -1, 0), so it looks straight
			// down from 3 units up.
			Look (0, 3, 0, 90, 0);

			level level = new GameObject ("Level").AddComponent<level> ();
			level.dayLength = 600;

			Game game = new GameObject ("Game").AddComponent<Game> ();
			// These fields are filled after Game.Awake but before the first frame's Start. That
			// Start adds a listener to the cancel button and would fail on a null one.
			game.buildingCancelButton = new GameObject ("BuildingCancelButton").AddComponent<Button> ();
			game.buildingOKButton = new GameObject ("BuildingOKButton").AddComponent<Button> ();
			// Hidden at first, so the ok command reports the button hidden for as long as it stays
			// so.
			game.buildingOKButton.gameObject.SetActive (false);
			game.level = level;

			// The layer numbers match the terrain boxes above (8) and the piece templates (9).
			Building building = new GameObject ("Building").AddComponent<Building> ();
			building.terrainLayer = 8;
			building.buildingsLayer = 9;
			building.cam = camera.GetComponent<Camera> ();

			// Runs every Start once, Game's among them, which loads the saved data.
			Engine.Frame ();
		}

		/// <summary>
		/// Adds a named box collider on the given layer, placed and turned as asked.
		/// </summary>
		static GameObject Box (string name, Vector3 position, Quaternion rotation, Vector3 size, int layer, bool fromOriginUp)
		{
			GameObject box = new GameObject (name);
			box.layer = layer;
			box.transform.position = position;
			box.transform.rotation = rotation;
			BoxCollider collider = box.AddComponent<BoxCollider> ();
			collider.size = size;
			// fromOriginUp sets the box above its position, e.g. a Floor of height 0.2 spans 0 to
			// 0.2. Otherwise the box hangs below with its top face at the position. The offset is
			// local, so it tilts with the box.
			collider.center = new Vector3 (0, fromOriginUp ? size.y / 2 : -size.y / 2, 0);
			return box;
		}

		/// <summary>
		/// Blank placeholders: the piece is a box on layer 9 tagged with its name, its preview a
		/// white, half-transparent renderer.
		/// </summary>
		static void Prefab (string name, Vector3 size)
		{
			// Resources.Add takes this template out of the scene, so raycasts never hit it and
			// PrintScene never lists it.
			GameObject piece = Box (name, Vector3.zero, Quaternion.identity, size, 9, true);
			piece.tag = name;
			Resources.Add ("Buildings/" + name, piece);

			// The preview has no collider, so it never counts among the pieces. PrintScene reads
			// its tint, which shows green while the green channel is above 0.
			GameObject preview = new GameObject (name);
			Renderer renderer = preview.AddComponent<Renderer> ();
			renderer.materials = new Material[] { new Material () };
			renderer.materials [0].SetColor ("_TintColor", new Color (1, 1, 1, 0.5f));
			TempBuildingItem item = preview.AddComponent<TempBuildingItem> ();
			item.name = name;
			item.renderers = new Renderer[] { renderer };
			Resources.Add ("Buildings/Highlighted/" + name, preview);
		}

		/// <summary>
		/// The player turns only by yaw, while the camera, placed at the player's position, also
		/// takes the pitch.
		/// </summary>
		static void Look (float x, float y, float z, float pitch, float yaw)
		{
			player.transform.position = new Vector3 (x, y, z);
			player.transform.rotation = Quaternion.Euler (0, yaw, 0);
			camera.transform.position = player.transform.position;
			camera.transform.rotation = Quaternion.Euler (pitch, yaw, 0);
		}

		static void Press (Button button)
		{
			// A hidden button is not invoked, just as a player could not tap it.
			if (button.gameObject.activeSelf)
				button.onClick.Invoke ();
			else
				Console.WriteLine ("the button is hidden");
		}

		/// <summary>Carries out one command and prints what the player sees; false on quit.</summary>
		public static bool Command (string line)
		{
			// Empty entries are dropped, so extra spaces do no harm.
			string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			// A number that does not parse throws FormatException, which is caught below.
			// InvariantCulture makes 0.5 read the same under every locale.
			Func<int, float> number = i => float.Parse (words [i], CultureInfo.InvariantCulture);
			Buildings.BuildingType buildingType;
			Items.ItemType itemType;
			try {
				// The key is the verb plus the count of arguments, so touch 640 360 becomes touch
				// 2. A wrong count, an unknown verb or an empty line all reach default.
				switch (words.Length > 0 ? words [0] + " " + (words.Length - 1) : string.Empty) {
				case "build 1":
					// TryParse also accepts a number such as 99 that names no member, hence the
					// IsDefined check.
					if (!Enum.TryParse (words [1], out buildingType) || !Enum.IsDefined (buildingType))
						throw new FormatException ("no building type " + words [1]);
					Building.Instance.buildingType = buildingType;
					// No frame runs here, so the new state shows in the printout and acts from the
					// next touch on.
					Game.Instance.state = Game.GameState.Building;
					break;
				case "look 5":
					Look (number (1), number (2), number (3), number (4), number (5));
					break;
				case "touch 2":
					// The touch lasts exactly one frame and is then cleared.
					Input.touches = new Touch[] { new Touch { position = new Vector2 (number (1), number (2)) } };
					Engine.Frame ();
					Input.touches = new Touch[0];
					break;
				case "ok 0":
					Press (Game.Instance.buildingOKButton);
					break;
				case "cancel 0":
					Press (Game.Instance.buildingCancelButton);
					break;
				case "give 2":
					if (!Enum.TryParse (words [1], out itemType) || !Enum.IsDefined (itemType))
						throw new FormatException ("no item type " + words [1]);
					Inventory inventory = PlayerController.Instance.inventory;
					// Adds to the stack of that type: holding 2 Wood, give Wood 3 leaves 5. A
					// negative count takes items away, and a total of 0 or less removes the stack.
					// The cast drops fractions, so 2.7 gives 2.
					inventory.SetPluralItemCount (itemType, inventory.GetPluralItemCount (itemType) + (int)number (2));
					break;
				case "quit 0":
					// Quit runs first so that OnApplicationQuit handlers put their data into
					// PlayerPrefs before it is written to the file.
					Engine.Quit ();
					PlayerPrefs.Save ();
					return false;
				default:
					throw new FormatException ("unknown command: " + line);
				}
			} catch (FormatException e) {
				// Only FormatException is caught here; the command is skipped and no scene is
				// printed.
				Console.WriteLine (e.Message + "; skipped");
				return true;
			}
			PrintScene ();
			return true;
		}

		static void PrintScene ()
		{
			// Green or red comes from the green channel of the first material's tint.
			foreach (TempBuildingItem item in UnityEngine.Object.FindObjectsOfType<TempBuildingItem> ())
				Console.WriteLine ("preview: {0} at {1}, {2}", item.name, item.transform.position,
					item.renderers [0].materials [0].GetColor ("_TintColor").g > 0 ? "green" : "red");
			Console.WriteLine ("OK button {0}; state {1}", Game.Instance.buildingOKButton.gameObject.activeSelf ? "shown" : "hidden", Game.Instance.state);
			List<string> pieces = new List<string> ();
			// The pieces on layer 9 are the placed buildings, since the templates have left the
			// scene. The Y angle is printed in whole degrees.
			foreach (BoxCollider piece in UnityEngine.Object.FindObjectsOfType<BoxCollider> ())
				if (piece.gameObject.layer == 9)
					pieces.Add (piece.gameObject.tag + " at " + piece.transform.position + " turned " + piece.transform.eulerAngles.y.ToString ("F0"));
			Console.WriteLine ("pieces: " + string.Join (", ", pieces));
			List<string> items = new List<string> ();
			// Plural stacks show their count; single items show only their type.
			foreach (InventoryItem item in PlayerController.Instance.inventory.inventory)
				items.Add (item.plural ? item.type + " x" + item.Count : item.type.ToString ());
			Console.WriteLine ("inventory: " + string.Join (", ", items));
		}
	}
}
