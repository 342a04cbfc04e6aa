/*
 * Runs the training flow as a state machine that polls the race controller each frame. Start hides
 * both arrow items and finds the race controller through the "Race" tag. The first Update turns
 * the component off unless some BaseTraining on the same object is enabled, and otherwise enters
 * StartGame. Each later Update moves CurrentState between Loading, EndLoading, Game and Unloading
 * from the loading and unloading zone flags, raising ChangeState only on a real change. When the
 * race ends it drops to None and raises TrainingSuccess if any unloading zone has finished stores.
 */
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Game.Trainings
{
	public class TrainingManager : MonoBehaviour
	{
		public event ChangeState ChangeState;

		public event TrainingSuccess TrainingSuccess;

		public Animation ButtonAnimation;

		public TrainingGameState CurrentState { get; set; }

		public BaseTrainingItem BackButtonArrow;

		public BaseTrainingItem ForwardButtonArrow;

		public PedalLogic BackButton;

		public PedalLogic ForwardButton;

		public BaseRaceController RaceController { get; set; }

		public TrainingManager()
		{
			CurrentState = TrainingGameState.None;
		}

		// Use this for initialization
		private void Start()
		{
			BackButtonArrow.gameObject.SetActive(false);
			ForwardButtonArrow.gameObject.SetActive(false);

			// RaceController must be set here, because every Update reads it without a null check.
			GameObject go = GameObject.FindWithTag("Race");
			RaceController = go.GetComponent<BaseRaceController>();
		}

		private void OnChangeState(TrainingGameState newState)
		{
			// Update calls this every frame while a condition holds, so this guard makes listeners
			// hear each transition only once.
			if (CurrentState == newState)
			{
				return;
			}
			CurrentState = newState;
			if (ChangeState != null)
			{
				ChangeState(newState);
			}
		}

		/// <summary>
		/// Set once FirstUpdate has run, so the check for an enabled training happens only on the
		/// first frame.
		/// </summary>
		private bool _isFirstUpdate = false;

		private void FirstUpdate()
		{
			BaseTraining[] trainings = gameObject.GetComponents<BaseTraining>();
			enabled = trainings.Any(s => s.enabled);

			if (this.enabled)
			{
				OnChangeState(TrainingGameState.StartGame);
			}
		}


		// Update is called once per frame
		private void Update()
		{

			// The animation plays only while one of the arrows is active; comparing first avoids
			// assigning the flag every frame.
			var enableArrow = BackButtonArrow.IsActive || ForwardButtonArrow.IsActive;
			if (enableArrow != ButtonAnimation.enabled)
			{
				ButtonAnimation.enabled = enableArrow;
			}

			if (!_isFirstUpdate)
			{
				_isFirstUpdate = true;
				FirstUpdate();
			}

			// This check comes before any state test, so an unfinished load forces Loading from
			// any state. Each transition returns, which skips the end-game check for that frame.
			if (RaceController.LoadingZone.IsLoading && !RaceController.LoadingZone.IsLoaded)
			{
				OnChangeState(TrainingGameState.Loading);
				return;
			}
			else if (CurrentState == TrainingGameState.Loading && RaceController.LoadingZone.IsLoading && RaceController.LoadingZone.IsLoaded)
			{
				OnChangeState(TrainingGameState.EndLoading);
				return;
			}
			else if (CurrentState == TrainingGameState.Loading || CurrentState == TrainingGameState.EndLoading)
			{
				if (!RaceController.LoadingZone.IsLoading)
				{
					OnChangeState(TrainingGameState.Game);
					return;
				}
			}
			else if (CurrentState == TrainingGameState.Game)
			{
				if (RaceController.UnloadingZones.Any(s => s.IsUnloading))
				{
					OnChangeState(TrainingGameState.Unloading);
					return;
				}
			}
			else if (CurrentState == TrainingGameState.Unloading)
			{
				// If the race has ended, this stays in Unloading and falls through to the end-game
				// check.
				if (!RaceController.UnloadingZones.Any(s => s.IsUnloading) && !RaceController.IsEndGame)
				{
					OnChangeState(TrainingGameState.Game);
					return;
				}
			}

			// After None is set, the second condition blocks repeats, so success fires at most
			// once per race, on the first zone with any finished store.
			if (RaceController.IsEndGame && CurrentState != TrainingGameState.None)
			{
				OnChangeState(TrainingGameState.None);

				for (int i = 0; i < RaceController.UnloadingZones.Length; i++)
				{
					var zone = RaceController.UnloadingZones[i];
					if (zone.FinishedStores.Count > 0)
					{
						if (TrainingSuccess != null)
						{
							TrainingSuccess();
						}
						break;
					}
				}
			}




		}
	}
}
