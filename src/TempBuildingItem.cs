/*
 * Holds a name and the renderers of a building piece.
 */
using UnityEngine;

namespace Survival
{
	public class TempBuildingItem : MonoBehaviour 
	{
		public string name;
		public Renderer[] renderers;
	}
}
