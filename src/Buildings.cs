/*
 * Static placement geometry for square building pieces. A local point is first mapped to one of
 * four side numbers: 0 is +x, 1 is +z, 2 is -x and 3 is -z. That side number is then turned into a
 * world position or an angle: a neighbouring floor or roof 3 units out, a wall 1.3 units out, or a
 * probe point 3 units above that wall. The Check methods look for colliders at such a point with a
 * small overlap sphere. All these switches rely on the same side numbering, so callers must keep
 * it consistent.
 */
using UnityEngine;

namespace Survival
{
	public class Buildings : MonoBehaviour 
	{
		public enum BuildingType
		{
			Bonfire,
			Floor,
			Wall,
			Window,
			Door,
			Roof
		}
		//возвращает номер стороны в которую "смотрит" точечный указатель
		public static int FloorSideOfLocalPoint(Vector3 point)
		{
			int side = 0;
			// The larger of |x| and |z| picks the axis and its sign picks the side. For example,
			// (2, 0, -1) gives side 0, and (0.5, 0, -1) gives side 3. A tie, including the origin,
			// falls to the z branch, so (1, 0, 1) gives side 1 and (0, 0, 0) gives side 3.
			if(Mathf.Abs(point.x) > Mathf.Abs(point.z))
				side = point.x > 0 ? 0 : 2;
			else
				side = point.z > 0 ? 1 : 3;
			return side;
		}
		//возвращает глобальные координаты стороны пола по локальному номеру
		public static Vector3 PointOfFloorSide(int side, Transform tform)
		{
			// Offsets are in the floor's local space, so the piece's rotation and scale carry
			// over. A side outside 0 to 3 returns the world origin, not a point near the piece.
			switch(side)
			{
				case 0: return tform.TransformPoint(3f, 0f, 0f);
				case 1: return tform.TransformPoint(0f, 0f, 3f);
				case 2: return tform.TransformPoint(-3f, 0f, 0f);
				case 3: return tform.TransformPoint(0f, 0f, -3f);
				default: return Vector3.zero;
			}
		}
		//возвращает ложь если вообще в сторону другого пола можно строить
		public static bool CheckOtherFloorOrBuildingsForFloor(int other, Transform tform, LayerMask mask)
		{
			// Returns true when any collider on the masked layers lies within 0.2 of the
			// neighbouring side point. An empty mask finds nothing and returns false.
			var colliders = Physics.OverlapSphere(PointOfFloorSide(other, tform), 0.2f, mask);
			return colliders.Length > 0;
		}
		//возвращает глобальные координаты стороны пола по локальному номеру
		public static Vector3 WallPointOfFloorSide(int side, Transform tform)
		{
			switch(side)
			{
				// The wall point sits 1.3 units from the floor centre toward the chosen edge and
				// 0.2 units up, which is inside the 3-unit neighbour offset.
				case 0: return tform.TransformPoint(1.3f, 0.2f, 0f);
				case 1: return tform.TransformPoint(0f, 0.2f, 1.3f);
				case 2: return tform.TransformPoint(-1.3f, 0.2f, 0f);
				case 3: return tform.TransformPoint(0f, 0.2f, -1.3f);
				default: return Vector3.zero;
			}
		}
		/// <summary>
		/// Returns 90, 0, 270 or 180 for sides 0 to 3, and 0 for any other value.
		/// </summary>
		public static float WallRotationAngleOfFloorSide(int side, Transform tform)
		{
			switch(side)
			{
				case 0: return 90;
				case 1: return 0;
				case 2: return 270;
				case 3: return 180;
				default: return 0;
			}
		}

		/// <summary>
		/// Same edge offset as the wall point, but 3 units up instead of 0.2.
		/// </summary>
		public static Vector3 CheckingWallPointOfFloorSide(int side, Transform tform)
		{
			switch(side)
			{
				case 0: return tform.TransformPoint(1.3f, 3f, 0f);
				case 1: return tform.TransformPoint(0f, 3f, 1.3f);
				case 2: return tform.TransformPoint(-1.3f, 3f, 0f);
				case 3: return tform.TransformPoint(0f, 3f, -1.3f);
				default: return Vector3.zero;
			}
		}

		/// <summary>
		/// The offset is taken in the wall's own local space, so the result depends on how the wall
		/// was rotated when placed.
		/// </summary>
		public static Vector3 RoofPointOfWall(Transform wall)
		{
			return wall.TransformPoint(0f, 3.5f, -1.3f);
		}
		//возвращает номер стороны в которую "смотрит" точечный указатель
		public static int RoofSideOfLocalPoint(Vector3 point)
		{
			int side = 0;
			// Same axis rule as the floor version; for example (0, 0, 2) gives side 1.
			if(Mathf.Abs(point.x) > Mathf.Abs(point.z))
				side = point.x > 0 ? 0 : 2;
			else
				side = point.z > 0 ? 1 : 3;
			return side;
		}
		//возвращает глобальные координаты стороны пола по локальному номеру
		public static Vector3 PointOfRoofSide(int side, Transform tform)
		{
			switch(side)
			{
				case 0: return tform.TransformPoint(3f, 0f, 0f);
				case 1: return tform.TransformPoint(0f, 0f, 3f);
				case 2: return tform.TransformPoint(-3f, 0f, 0f);
				case 3: return tform.TransformPoint(0f, 0f, -3f);
				default: return Vector3.zero;
			}
		}
		//возвращает ложь если вообще в сторону другого пола можно строить
		public static bool CheckOtherRoofOrBuildingsForRoof(int other, Transform tform, LayerMask mask)
		{
			// The probe position comes from PointOfFloorSide, whose offsets equal those of
			// PointOfRoofSide. The result is true when something on the mask is within 0.2 of it.
			var colliders = Physics.OverlapSphere(PointOfFloorSide(other, tform), 0.2f, mask);
			return colliders.Length > 0;
		}

		/// <summary>
		/// This offset and the one in FloorPointForRoof are exact opposites (+3.7 and -3.7 on local
		/// y). A point found from one maps back through the other when both pieces share
		/// orientation and scale.
		/// </summary>
		public static Vector3 RoofPointForFloor(Transform tform)
		{
			return tform.TransformPoint(0f, 3.7f, 0f);
		}

		public static Vector3 FloorPointForRoof(Transform tform)
		{
			return tform.TransformPoint(0f, -3.7f, 0f);
		}
	}
}
