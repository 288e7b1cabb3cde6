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

		void Awake ()
		{
			Instance = this;
		}

		void Start ()
		{
			buildingCancelButton.onClick.AddListener (OnStopBuildingButton);
		}

		public void OnStopBuildingButton ()
		{
			state = GameState.Play;
		}
	}
}
