/*
 * Keeps the play or building mode and its buttons in a shared instance. Awake may start a new game
 * before anything loads. Start wires the cancel button back to Play and loads saved player and
 * level data, and quitting saves them along with the buildings.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Survival
{
	public class Game : MonoBehaviour
	{
		public static Game Instance;

		public enum GameState
		{
			Play,
			Building
		}

		public GameState state;

		public Button buildingCancelButton;

		public Button buildingOKButton;

		public level level;

		void Awake ()
		{
			Instance = this;
			// Before Building.Start loads the buildings, so that a new game starts with none.
			if (SavedData.NewGameFlag) {
				SavedData.StartNewGame ();
			}
		}

		void Start ()
		{
			buildingCancelButton.onClick.AddListener (OnStopBuildingButton);
			SavedData.Load (PlayerController.Instance, level);
		}

		void OnApplicationQuit ()
		{
			SavedData.Save (PlayerController.Instance, level);
			Building.Instance.Save ();
		}

		public void OnStopBuildingButton ()
		{
			state = GameState.Play;
		}
	}
}
