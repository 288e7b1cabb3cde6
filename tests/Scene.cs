using System.IO;
using System.Linq;
using Survival;
using UnityEngine;

/// <summary>The example's scene driven by its own commands, with touches at the screen's centre.</summary>
public static class Scene
{
	public static readonly string Prefs = Path.Combine (Path.GetTempPath (), "survival-tests.prefs");

	/// <summary>The example's scene on a PlayerPrefs file that does not exist yet.</summary>
	public static void New ()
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
	public static void TouchBelow (string type, string x, string y, string z)
	{
		Run ("build " + type, "look " + x + " " + y + " " + z + " 90 0", "touch 640 360");
	}

	public static void Place (string type, string x, string y, string z)
	{
		TouchBelow (type, x, y, z);
		Run ("ok");
	}

	public static GameObject[] Pieces (string tag)
	{
		return Object.FindObjectsOfType<BoxCollider> ().Select (c => c.gameObject).Where (g => g.tag == tag).ToArray ();
	}
}
