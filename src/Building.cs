/*
 * Lets the player place structures by touch and keeps the placed pieces across sessions. While the
 * game is in its building state, Update casts a ray from the first touch. A check for the selected
 * kind then snaps a highlighted preview onto terrain or onto existing pieces and reports whether
 * the spot is valid. That result tints the preview and shows or hides the OK button. OK swaps the
 * preview for the real prefab, records it in a list for its kind and takes one item from the
 * inventory, while Cancel drops the preview. Save writes each list as text to PlayerPrefs, and
 * Load, called from Start, rebuilds the lists and scene objects from that text.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

namespace Survival
{
	public class Building : MonoBehaviour
	{
		/// <summary>
		/// Set in Awake so other scripts can reach this component from their own Start, which runs
		/// after every Awake.
		/// </summary>
		public static Building Instance;

		/// <summary>
		/// Chooses both the placement check Update runs and the prefab OK spawns. Window and Door
		/// share the wall check.
		/// </summary>
		public Buildings.BuildingType buildingType;

		public Camera cam;

		/// <summary>
		/// The highlighted preview, or null when none is shown. Each placement check creates it on
		/// the first ray hit, and Cancel and OK destroy it.
		/// </summary>
		private TempBuildingItem item;

		/// <summary>
		/// Helper transform used only by BuildingBonfire, so that LookAt can compute a rotation
		/// before it is copied to the preview.
		/// </summary>
		private Transform temp;

		/// <summary>
		/// Result of the last placement check. OK does nothing while it is false, and a frame with
		/// no ray hit leaves it unchanged.
		/// </summary>
		private bool isOK;

		/// <summary>
		/// Layer indices, not masks. They are shifted into bit masks in Start and where
		/// OverlapSphere is called.
		/// </summary>
		public int terrainLayer;

		public int buildingsLayer;

		/// <summary>
		/// For example, terrainLayer 8 and buildingsLayer 9 give 256 | 512 = 768, so rays can hit
		/// either layer.
		/// </summary>
		private int layerMask;

		/// <summary>
		/// Transforms of placed pieces for each kind. Save writes these lists out and Load fills
		/// them.
		/// </summary>
		private List<Transform> floors;
		private List<Transform> walls;
		private List<Transform> windows;
		private List<Transform> doors;
		private List<Transform> roofs;

		void Awake ()
		{
			Instance = this;
		}

		void Start ()
		{
			layerMask = (1 << terrainLayer) | (1 << buildingsLayer);

			temp = new GameObject ("___temp_building").transform;

			// Both buttons are wired here in code, so they call Cancel and OK only after Start has
			// run.
			Game.Instance.buildingCancelButton.onClick.AddListener (Cancel);
			Game.Instance.buildingOKButton.onClick.AddListener (OK);

			// Runs after the lists are needed by nothing else yet. Load also creates the lists, so
			// OK and Save depend on Start having run first.
			Load ();
		}

		void Update ()
		{
			if (Game.Instance.state == Game.GameState.Building) {
				bool hasHit = false;
				RaycastHit hit = new RaycastHit ();
				// Only the first touch is used. With no touch, hasHit stays false and the preview
				// keeps its last pose.
				if (Input.touchCount > 0) {
					Touch touch = Input.GetTouch (0);
					bool areaTouch = true;
					// The cancel and build buttons take the top-right and bottom-right squares,
					// each a quarter of the screen height wide. On a 1920x1080 screen, a touch
					// with x above 1650 and y above 810 lands on cancel, so it places nothing.
					areaTouch &= !(touch.position.x > Screen.width - Screen.height * 0.25f && touch.position.y > Screen.height * 0.75f);		// cancel button
					areaTouch &= !(touch.position.x > Screen.width - Screen.height * 0.25f && touch.position.y < Screen.height * 0.25f);		// build button
					if (areaTouch) {
						Ray ray = Camera.main.ScreenPointToRay (touch.position);
						// Rays reach at most 10 units and hit only terrain or buildings.
						hasHit = Physics.Raycast (ray, out hit, 10, layerMask);
					}
				}
				if (hasHit) {
					// Each check moves the preview and returns validity, and ResetButtonAndItem
					// then reflects that result in the UI.
					switch (buildingType) {
					case Buildings.BuildingType.Bonfire:
						isOK = BuildingBonfire (hit);
						ResetButtonAndItem (isOK);
						break;
					case Buildings.BuildingType.Floor:
						isOK = BuildingFloor (hit);
						ResetButtonAndItem (isOK);
						break;
					case Buildings.BuildingType.Wall:
						isOK = BuildingWall (hit);
						ResetButtonAndItem (isOK);
						break;
					case Buildings.BuildingType.Window:
						isOK = BuildingWall (hit);
						ResetButtonAndItem (isOK);
						break;
					case Buildings.BuildingType.Door:
						isOK = BuildingWall (hit);
						ResetButtonAndItem (isOK);
						break;
					case Buildings.BuildingType.Roof:
						isOK = BuildingRoof (hit);
						ResetButtonAndItem (isOK);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Shows the OK button when placement is valid and tints every material of the preview:
		/// green (r 0, g 1) when valid, red (r 1, g 0) otherwise. The tint reads the isOK field,
		/// which Update assigns just before each call, so it matches ok.
		/// </summary>
		private void ResetButtonAndItem (bool ok)
		{
			Game.Instance.buildingOKButton.gameObject.SetActive (ok);
			foreach (Renderer renderer in item.renderers)
			{
				foreach (Material material in renderer.materials) {
					Color color = material.GetColor ("_TintColor");
					color.r = isOK ? 0f : 1f;
					color.g = isOK ? 1f : 0f;
					material.SetColor ("_TintColor", color);
				}
			}
		}

		/// <summary>
		/// Loads the highlighted prefab for the given kind from Resources and returns its
		/// TempBuildingItem. Every kind passed in needs a case here, or gameObject stays null when
		/// GetComponent is called.
		/// </summary>
		private TempBuildingItem CreateTempBuilding (Buildings.BuildingType type)
		{
			GameObject gameObject = null;
			switch (type) {
			case Buildings.BuildingType.Bonfire:
				gameObject = Instantiate (Resources.Load<GameObject> ("Buildings/Highlighted/Bonfire"));
				break;
			case Buildings.BuildingType.Floor:
				gameObject = Instantiate (Resources.Load<GameObject> ("Buildings/Highlighted/Floor"));
				break;
			case Buildings.BuildingType.Wall:
				gameObject = Instantiate (Resources.Load<GameObject> ("Buildings/Highlighted/Wall"));
				break;
			case Buildings.BuildingType.Window:
				gameObject = Instantiate (Resources.Load<GameObject> ("Buildings/Highlighted/Window"));
				break;
			case Buildings.BuildingType.Door:
				gameObject = Instantiate (Resources.Load<GameObject> ("Buildings/Highlighted/Door"));
				break;
			case Buildings.BuildingType.Roof:
				gameObject = Instantiate (Resources.Load<GameObject> ("Buildings/Highlighted/Roof"));
				break;
			}
			TempBuildingItem temp = gameObject.GetComponent<TempBuildingItem> ();
			gameObject.name = temp.name;
			return temp;
		}

		/// <summary>
		/// Removes the preview and hides OK. It leaves the game state and isOK as they are.
		/// </summary>
		public void Cancel ()
		{
			if (item != null) {
				Destroy (item.gameObject);
				item = null;
			}
			Game.Instance.buildingOKButton.gameObject.SetActive (false);
		}

		/// <summary>
		/// The final prefab is spawned at the preview's position and rotation, so the snapping done
		/// by the placement checks carries over to the placed piece.
		/// </summary>
		public void OK ()
		{
			if (isOK) {
				GameObject building = null;
				// Starts as Bonfire, and each case overwrites it to match the kind. That value
				// picks the inventory count reduced below.
				Items.ItemType type = Items.ItemType.Bonfire;
				switch (buildingType) {
				case Buildings.BuildingType.Bonfire:
					building = Instantiate (Resources.Load<GameObject> ("Buildings/Bonfire"), item.transform.position, item.transform.rotation);
					// Bonfires are kept in no list, so Save and Load leave them out.
					type = Items.ItemType.Bonfire;
					break;
				case Buildings.BuildingType.Floor:
					building = Instantiate (Resources.Load<GameObject> ("Buildings/Floor"), item.transform.position, item.transform.rotation);
					type = Items.ItemType.Floor;
					floors.Add (building.transform);
					break;
				case Buildings.BuildingType.Wall:
					building = Instantiate (Resources.Load<GameObject> ("Buildings/Wall"), item.transform.position, item.transform.rotation);
					type = Items.ItemType.Wall;
					walls.Add (building.transform);
					break;
				case Buildings.BuildingType.Window:
					building = Instantiate (Resources.Load<GameObject> ("Buildings/Window"), item.transform.position, item.transform.rotation);
					type = Items.ItemType.Window;
					windows.Add (building.transform);
					break;
				case Buildings.BuildingType.Door:
					building = Instantiate (Resources.Load<GameObject> ("Buildings/Door"), item.transform.position, item.transform.rotation);
					type = Items.ItemType.Door;
					doors.Add (building.transform);
					break;
				case Buildings.BuildingType.Roof:
					building = Instantiate (Resources.Load<GameObject> ("Buildings/Roof"), item.transform.position, item.transform.rotation);
					type = Items.ItemType.Roof;
					roofs.Add (building.transform);
					break;
				}
				Game.Instance.buildingOKButton.gameObject.SetActive (false);
				Destroy (item.gameObject);
				item = null;
				// The preview is destroyed before the building mode is stopped, and then one item
				// of the matching type is taken from the inventory by reading its count and
				// writing it back lowered by one.
				Game.Instance.OnStopBuildingButton ();
				PlayerController.Instance.inventory.SetPluralItemCount (type, PlayerController.Instance.inventory.GetPluralItemCount (type) - 1);
			}
		}

		/// <summary>
		/// Valid only when the surface slopes less than 45 degrees, the hit is on terrain, and no
		/// building collider lies within 1 unit of the point.
		/// </summary>
		private bool BuildingBonfire (RaycastHit hit)
		{
			float hitAngle = Vector3.Angle (hit.normal, Vector3.up);
			// hit is ground
			Collider[] hitColliders = Physics.OverlapSphere (hit.point, 1f, 1 << buildingsLayer);
			bool ok = hitAngle < 45 && hit.collider.gameObject.layer == terrainLayer && hitColliders.Length < 1;
			if (item == null) {
				item = CreateTempBuilding (buildingType);
			}
			item.transform.position = hit.point;
			temp.position = hit.point;
			// Looks along the surface normal. The up hint switches to Vector3.right when the
			// normal is near vertical (angle under 45 or over 135), because an up hint parallel to
			// the look direction gives no usable rotation.
			temp.LookAt (hit.point + hit.normal, (hitAngle > 45 && hitAngle < 135) ? Vector3.up : Vector3.right);
			item.transform.rotation = temp.rotation;
			// After LookAt the forward axis follows the normal. Turning 90 degrees about local X
			// moves the local up axis onto that normal, so the bonfire stands upright on the
			// slope.
			item.transform.Rotate (new Vector3 (90, 0, 0));
			return ok;
		}
		/// <summary>
		/// Places a floor either snapped to the side of the nearest existing floor or freely on
		/// terrain. In both cases the ground under it must be terrain.
		/// </summary>
		private bool BuildingFloor (RaycastHit hit)
		{
			if (item == null) {
				item = CreateTempBuilding (buildingType);
			}
			item.transform.position = hit.point;
			// Until it is snapped, the preview faces the same way as the player.
			item.transform.rotation = PlayerController.Instance.transform.rotation;
			// hit is ground
			if (hit.collider.gameObject.layer != terrainLayer) {
				return false;
			}
			// hit is building
			Collider[] hitColliders = Physics.OverlapSphere (item.transform.position, 4f, 1 << buildingsLayer);
			GameObject closestFloor = null;
			foreach (Collider col in hitColliders) {
				if (col.gameObject.tag == "Floor") {
					if (closestFloor != null) {
						if (Vector3.Distance (hit.point, col.gameObject.transform.position) < Vector3.Distance (hit.point, closestFloor.transform.position)) {
							closestFloor = col.gameObject;
						}
					} else {
						closestFloor = col.gameObject;
					}
				}
			}
			if (closestFloor != null) {
				Vector3 localPoint = closestFloor.transform.InverseTransformPoint (hit.point);
				// The touch must be within 0.8 units below and 0.2 units above the neighbouring
				// floor's local origin. Otherwise the spot is treated as too far above or below
				// that floor.
				if (localPoint.y < -0.8f || localPoint.y > 0.2f) {
					return false;
				}
				int side = Buildings.FloorSideOfLocalPoint (localPoint);
				// Fails when the chosen side is already taken by another floor or building.
				if (Buildings.CheckOtherFloorOrBuildingsForFloor (side, closestFloor.transform, 1 << buildingsLayer)) {
					return false;
				}
				item.transform.position = Buildings.PointOfFloorSide (side, closestFloor.transform);
				item.transform.rotation = closestFloor.transform.rotation;
				Ray downRay = new Ray (item.transform.TransformPoint (1.4f, 0.4f, 1.4f), Vector3.down);
				RaycastHit downHit = new RaycastHit ();
				// Five short rays (0.8 units) go down from the centre and from the four corners at
				// ±1.4, starting 0.2 above the snapped floor. Each one must reach terrain, so a
				// snapped floor cannot hang over a drop or rest on another building. The ray built
				// before the loop is always replaced at i == 0.
				for (int i = 0; i < 5; i++) {
					if (i == 0) {
						downRay = new Ray (item.transform.TransformPoint (0, 0.2f, 0), Vector3.down);
					}
					if (i == 1) {
						downRay = new Ray (item.transform.TransformPoint (1.4f, 0.2f, 1.4f), Vector3.down);
					}
					if (i == 2) {
						downRay = new Ray (item.transform.TransformPoint (1.4f, 0.2f, -1.4f), Vector3.down);
					}
					if (i == 3) {
						downRay = new Ray (item.transform.TransformPoint (-1.4f, 0.2f, 1.4f), Vector3.down);
					}
					if (i == 4) {
						downRay = new Ray (item.transform.TransformPoint (-1.4f, 0.2f, -1.4f), Vector3.down);
					}
					if (Physics.Raycast (downRay, out downHit, 0.8f, layerMask)) {
						if (downHit.collider.gameObject.layer != terrainLayer) {
							return false;
						}
					} else {
						return false;
					}
				}
			} else {
				Vector3[] pointsToGround = new Vector3[4];
				Ray downRay = new Ray (item.transform.TransformPoint (1.4f, 0.4f, 1.4f), Vector3.down);
				RaycastHit downHit = new RaycastHit ();
				for (int i = 0; i < 4; i++) {
					// Corner order: i = 0 gives (1.4, 1.4), 1 gives (-1.4, 1.4), 2 gives (-1.4,
					// -1.4) and 3 gives (1.4, -1.4). Each ray starts 1 unit up and reaches 2 units
					// down, so ground up to 1 unit below the touch point is found.
					downRay = new Ray (item.transform.TransformPoint (((i < 1) || (i > 2)) ? 1.4f : -1.4f, 1f, (i > 1) ? -1.4f : 1.4f), Vector3.down);
					if (Physics.Raycast (downRay, out downHit, 2, layerMask)) {
						if (downHit.collider.gameObject.layer == terrainLayer) {
							pointsToGround [i] = downHit.point;
						} else {
							return false;
						}
					} else {
						return false;
					}
				}
				float high = pointsToGround [0].y;
				float low = pointsToGround [0].y;
				foreach (Vector3 point in pointsToGround) {
					if (high < point.y) {
						high = point.y;
					}
					if (low > point.y) {
						low = point.y;
					}
				}
				// The corners may differ in height by less than 0.4. For corner heights 0.1, 0.3,
				// 0.2 and 0.25, high − low is 0.2, so the floor is set to y = 0.2, midway between
				// the extremes.
				if (high - low < 0.4f) {
					Vector3 pos = item.transform.position;
					pos.y = 0.5f * (high + low);
					item.transform.position = pos;
				} else {
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// Used for walls, windows and doors. The touch must land on a building tagged Floor, and
		/// the piece goes on the floor edge nearest the touch.
		/// </summary>
		private bool BuildingWall (RaycastHit hit)
		{
			if (item == null) {
				item = CreateTempBuilding (buildingType);
			}
			item.transform.position = hit.point;
			item.transform.rotation = PlayerController.Instance.transform.rotation;
			// hit is building
			if (hit.collider.gameObject.layer != buildingsLayer || hit.collider.gameObject.tag != "Floor") {
				return false;
			}
			GameObject closestFloor = hit.collider.gameObject;
			Vector3 localPoint = closestFloor.transform.InverseTransformPoint (hit.point);
			int side = Buildings.FloorSideOfLocalPoint (localPoint);
			item.transform.rotation = closestFloor.transform.rotation;
			// Takes the floor's rotation and then adds the yaw for the chosen side, so the piece
			// lines up with that edge.
			item.transform.Rotate (0, Buildings.WallRotationAngleOfFloorSide (side, closestFloor.transform), 0);
			// Any building collider within 0.15 of the check point for that edge means the edge is
			// already taken.
			Collider[] hitColliders = Physics.OverlapSphere (Buildings.CheckingWallPointOfFloorSide (side, closestFloor.transform), 0.15f, 1 << buildingsLayer);
			if (hitColliders.Length > 0) {
				return false;
			}
			item.transform.position = Buildings.WallPointOfFloorSide (side, closestFloor.transform);
			return true;
		}
		/// <summary>
		/// A roof goes either on top of a wall, window or door, or next to an existing roof. Any
		/// other hit is invalid.
		/// </summary>
		private bool BuildingRoof (RaycastHit hit)
		{
			if (item == null) {
				item = CreateTempBuilding (buildingType);
			}
			item.transform.position = hit.point;
			item.transform.rotation = PlayerController.Instance.transform.rotation;
			// hit is building
			if ((hit.collider.gameObject.layer != buildingsLayer) ||
			    (hit.collider.gameObject.tag != "Wall" && hit.collider.gameObject.tag != "Window" &&
			    hit.collider.gameObject.tag != "Door" && hit.collider.gameObject.tag != "Roof")) {
				return false;
			}
			if (hit.collider.gameObject.tag == "Wall" || hit.collider.gameObject.tag == "Window" || hit.collider.gameObject.tag == "Door") {
				GameObject wall = hit.collider.gameObject;
				item.transform.rotation = wall.transform.rotation;
				// The roof spot above the wall must be free of building colliders within 0.15.
				Collider[] hitColliders = Physics.OverlapSphere (Buildings.RoofPointOfWall (wall.transform), 0.15f, 1 << buildingsLayer);
				if (hitColliders.Length > 0) {
					return false;
				}
				item.transform.position = Buildings.RoofPointOfWall (wall.transform);
			} else {
				if (hit.collider.gameObject.tag == "Roof") {
					GameObject roof = hit.collider.gameObject;
					item.transform.rotation = roof.transform.rotation;
					Vector3 localPoint = roof.transform.InverseTransformPoint (hit.point);
					int side = Buildings.RoofSideOfLocalPoint (localPoint);
					// Fails when the side of the roof nearest the touch already has a roof or
					// another building.
					if (Buildings.CheckOtherRoofOrBuildingsForRoof (side, roof.transform, 1 << buildingsLayer)) {
						return false;
					}
					item.transform.position = Buildings.PointOfRoofSide (side, roof.transform);
					Collider[] hitColliders = Physics.OverlapSphere (Buildings.FloorPointForRoof (item.transform), 0.15f, 1 << buildingsLayer);
					// The extending roof needs a floor at the point derived from its new position.
					// Only the first collider returned is checked for the Floor tag.
					if (hitColliders.Length < 1 || hitColliders [0].gameObject.tag != "Floor") {
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Each kind is stored under its own PlayerPrefs key as records of the form x:y:z:ex:ey:ez;
		/// with five decimals. For example, a piece at (1, 0.5, −2) turned 90 degrees in yaw is
		/// written as 1.00000:0.50000:-2.00000:0.00000:90.00000:0.00000; and the angles come from
		/// eulerAngles, in the range 0–360.
		/// </summary>
		public void Save ()
		{
			string saveBuildings = string.Empty;
			foreach (Transform b in floors) {
				// ToString and float.Parse both use the invariant culture, so a save is read back
				// the same whatever the device's number format.
				saveBuildings += b.position.x.ToString ("F5", CultureInfo.InvariantCulture) + ":" + 
					b.position.y.ToString ("F5", CultureInfo.InvariantCulture) + ":" + 
					b.position.z.ToString ("F5", CultureInfo.InvariantCulture) + ":" + 
					b.rotation.eulerAngles.x.ToString ("F5", CultureInfo.InvariantCulture) + ":" + 
					b.rotation.eulerAngles.y.ToString ("F5", CultureInfo.InvariantCulture) + ":" + 
					b.rotation.eulerAngles.z.ToString ("F5", CultureInfo.InvariantCulture) + ";";
			}
			// These key names must match the ones Load reads.
			PlayerPrefs.SetString ("BuildingFloors", saveBuildings);
			saveBuildings = string.Empty;
			foreach (Transform b in walls) {
				saveBuildings += b.position.x.ToString ("F5", CultureInfo.InvariantCulture) + ":" + 
					b.position.y.ToString ("F5", CultureInfo.InvariantCulture) + ":" + 
					b.position.z.ToString ("F5", CultureInfo.InvariantCulture) + ":" + 
					b.rotation.eulerAngles.x.ToString ("F5", CultureInfo.InvariantCulture) + ":" + 
					b.rotation.eulerAngles.y.ToString ("F5", CultureInfo.InvariantCulture) + ":" + 
					b.rotation.eulerAngles.z.ToString ("F5", CultureInfo.InvariantCulture) + ";";
			}
			PlayerPrefs.SetString ("BuildingWalls", saveBuildings);
			saveBuildings = string.Empty;
			foreach (Transform b in windows) {
				saveBuildings += b.position.x.ToString ("F5", CultureInfo.InvariantCulture) + ":" + 
					b.position.y.ToString ("F5", CultureInfo.InvariantCulture) + ":" + 
					b.position.z.ToString ("F5", CultureInfo.InvariantCulture) + ":" + 
					b.rotation.eulerAngles.x.ToString ("F5", CultureInfo.InvariantCulture) + ":" + 
					b.rotation.eulerAngles.y.ToString ("F5", CultureInfo.InvariantCulture) + ":" + 
					b.rotation.eulerAngles.z.ToString ("F5", CultureInfo.InvariantCulture) + ";";
			}
			PlayerPrefs.SetString ("BuildingWindows", saveBuildings);
			saveBuildings = string.Empty;
			foreach (Transform b in doors) {
				saveBuildings += b.position.x.ToString ("F5", CultureInfo.InvariantCulture) + ":" + 
					b.position.y.ToString ("F5", CultureInfo.InvariantCulture) + ":" + 
					b.position.z.ToString ("F5", CultureInfo.InvariantCulture) + ":" + 
					b.rotation.eulerAngles.x.ToString ("F5", CultureInfo.InvariantCulture) + ":" + 
					b.rotation.eulerAngles.y.ToString ("F5", CultureInfo.InvariantCulture) + ":" + 
					b.rotation.eulerAngles.z.ToString ("F5", CultureInfo.InvariantCulture) + ";";
			}
			PlayerPrefs.SetString ("BuildingDoors", saveBuildings);
			saveBuildings = string.Empty;
			foreach (Transform b in roofs) {
				saveBuildings += b.position.x.ToString ("F5", CultureInfo.InvariantCulture) + ":" + 
					b.position.y.ToString ("F5", CultureInfo.InvariantCulture) + ":" + 
					b.position.z.ToString ("F5", CultureInfo.InvariantCulture) + ":" + 
					b.rotation.eulerAngles.x.ToString ("F5", CultureInfo.InvariantCulture) + ":" + 
					b.rotation.eulerAngles.y.ToString ("F5", CultureInfo.InvariantCulture) + ":" + 
					b.rotation.eulerAngles.z.ToString ("F5", CultureInfo.InvariantCulture) + ";";
			}
			PlayerPrefs.SetString ("BuildingRoofs", saveBuildings);
		}
		/// <summary>
		/// Creates fresh lists and then, for each kind, spawns the final prefab for every saved
		/// record with its saved position and Euler angles. A missing key reads as an empty string
		/// and gives no records.
		/// </summary>
		public void Load ()
		{
			floors = new List<Transform> ();
			walls = new List<Transform> ();
			windows = new List<Transform> ();
			doors = new List<Transform> ();
			roofs = new List<Transform> ();

			char[] splitBuilding = { ';' };
			char[] splitTransform = { ':' };
			string loadBuilding = PlayerPrefs.GetString ("BuildingFloors", string.Empty);
			// RemoveEmptyEntries drops the empty piece after the final ';'. With that option, a
			// non-empty array never starts with an empty string, so the second test in the
			// condition below always passes.
			string[] buildings = loadBuilding.Split (splitBuilding, System.StringSplitOptions.RemoveEmptyEntries);
			if (buildings.Length > 0 && buildings[0] != string.Empty) {
				foreach (string transform in buildings) {
					string[] properties = transform.Split (splitTransform, System.StringSplitOptions.RemoveEmptyEntries);
					// Each record must have at least six numeric fields. Parsing with the
					// invariant culture matches the format Save writes.
					Vector3 position = new Vector3 (float.Parse (properties [0], CultureInfo.InvariantCulture), float.Parse (properties [1], CultureInfo.InvariantCulture), float.Parse (properties [2], CultureInfo.InvariantCulture));
					Vector3 angles = new Vector3 (float.Parse (properties [3], CultureInfo.InvariantCulture), float.Parse (properties [4], CultureInfo.InvariantCulture), float.Parse (properties [5], CultureInfo.InvariantCulture));
					GameObject building = Instantiate (Resources.Load<GameObject> ("Buildings/Floor"));
					building.transform.position = position;
					building.transform.eulerAngles = angles;
					floors.Add (building.transform);
				}
			}
			loadBuilding = PlayerPrefs.GetString ("BuildingWalls", string.Empty);
			buildings = loadBuilding.Split (splitBuilding, System.StringSplitOptions.RemoveEmptyEntries);
			if (buildings.Length > 0 && buildings[0] != string.Empty) {
				foreach (string transform in buildings) {
					string[] properties = transform.Split (splitTransform, System.StringSplitOptions.RemoveEmptyEntries);
					Vector3 position = new Vector3 (float.Parse (properties [0], CultureInfo.InvariantCulture), float.Parse (properties [1], CultureInfo.InvariantCulture), float.Parse (properties [2], CultureInfo.InvariantCulture));
					Vector3 angles = new Vector3 (float.Parse (properties [3], CultureInfo.InvariantCulture), float.Parse (properties [4], CultureInfo.InvariantCulture), float.Parse (properties [5], CultureInfo.InvariantCulture));
					GameObject building = Instantiate (Resources.Load<GameObject> ("Buildings/Wall"));
					building.transform.position = position;
					building.transform.eulerAngles = angles;
					walls.Add (building.transform);
				}
			}
			loadBuilding = PlayerPrefs.GetString ("BuildingWindows", string.Empty);
			buildings = loadBuilding.Split (splitBuilding, System.StringSplitOptions.RemoveEmptyEntries);
			if (buildings.Length > 0 && buildings[0] != string.Empty) {
				foreach (string transform in buildings) {
					string[] properties = transform.Split (splitTransform, System.StringSplitOptions.RemoveEmptyEntries);
					Vector3 position = new Vector3 (float.Parse (properties [0], CultureInfo.InvariantCulture), float.Parse (properties [1], CultureInfo.InvariantCulture), float.Parse (properties [2], CultureInfo.InvariantCulture));
					Vector3 angles = new Vector3 (float.Parse (properties [3], CultureInfo.InvariantCulture), float.Parse (properties [4], CultureInfo.InvariantCulture), float.Parse (properties [5], CultureInfo.InvariantCulture));
					GameObject building = Instantiate (Resources.Load<GameObject> ("Buildings/Window"));
					building.transform.position = position;
					building.transform.eulerAngles = angles;
					windows.Add (building.transform);
				}
			}
			loadBuilding = PlayerPrefs.GetString ("BuildingDoors", string.Empty);
			buildings = loadBuilding.Split (splitBuilding, System.StringSplitOptions.RemoveEmptyEntries);
			if (buildings.Length > 0 && buildings[0] != string.Empty) {
				foreach (string transform in buildings) {
					string[] properties = transform.Split (splitTransform, System.StringSplitOptions.RemoveEmptyEntries);
					Vector3 position = new Vector3 (float.Parse (properties [0], CultureInfo.InvariantCulture), float.Parse (properties [1], CultureInfo.InvariantCulture), float.Parse (properties [2], CultureInfo.InvariantCulture));
					Vector3 angles = new Vector3 (float.Parse (properties [3], CultureInfo.InvariantCulture), float.Parse (properties [4], CultureInfo.InvariantCulture), float.Parse (properties [5], CultureInfo.InvariantCulture));
					GameObject building = Instantiate (Resources.Load<GameObject> ("Buildings/Door"));
					building.transform.position = position;
					building.transform.eulerAngles = angles;
					doors.Add (building.transform);
				}
			}
			loadBuilding = PlayerPrefs.GetString ("BuildingRoofs", string.Empty);
			buildings = loadBuilding.Split (splitBuilding, System.StringSplitOptions.RemoveEmptyEntries);
			if (buildings.Length > 0 && buildings[0] != string.Empty) {
				foreach (string transform in buildings) {
					string[] properties = transform.Split (splitTransform, System.StringSplitOptions.RemoveEmptyEntries);
					Vector3 position = new Vector3 (float.Parse (properties [0], CultureInfo.InvariantCulture), float.Parse (properties [1], CultureInfo.InvariantCulture), float.Parse (properties [2], CultureInfo.InvariantCulture));
					Vector3 angles = new Vector3 (float.Parse (properties [3], CultureInfo.InvariantCulture), float.Parse (properties [4], CultureInfo.InvariantCulture), float.Parse (properties [5], CultureInfo.InvariantCulture));
					GameObject building = Instantiate (Resources.Load<GameObject> ("Buildings/Roof"));
					building.transform.position = position;
					building.transform.eulerAngles = angles;
					roofs.Add (building.transform);
				}
			}
		}
	}
}
