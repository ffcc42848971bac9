/*
 * Singleton holding game-wide flags: whether this is the first game, whether an FPS counter is
 * shown, and whether time-cheat prevention is on (default true).
 */
using UnityEngine;
using Alrenix.Framework.Utility;
using Alrenix.Framework.Utility.Development;

namespace Alrenix.Framework.GameManager
{
	public class GameManager : Singleton<GameManager>
	{
		private bool firstGame;
		private bool viewFPS;
        private bool timeCheatPreventionActive = true;

		public bool FirstGame { get { return firstGame; } }
		public bool ViewFPS { get { return viewFPS; } }
        public bool TimeCheatPreventionActive { get { return timeCheatPreventionActive; } }

        public void SetFirstGame(bool val)
		{
			firstGame = val;
		}	

		public void SetViewFPS(bool val)
		{
			viewFPS = val;
		}

		public void SetTimeCheatPrevention(bool val)
		{
            timeCheatPreventionActive = val;
            // Copies the flag into TimeUtility so that its unbiased-time setting follows this
            // switch.
            TimeUtility.UnbiasedTimeEnabled = timeCheatPreventionActive;
		}


		void Start()
		{
			// Read once at Start, so SetViewFPS and SetFirstGame have an effect here only if they
			// are called before Start runs.
			if (ViewFPS)
			{
				gameObject.AddComponent<FPS>();
			}

			if(FirstGame)
			{
				Debug.Log("First launch!");
			}
		}
	}
}
