/*
 * The two pause gates: the play timer (the level's countdown) and the master timer (stopped while a
 * dialog is open: moving obstacles, egg health and the countdown wait on it), and the countdown text.
 */
public partial class Game_Manager
{
	public class Timer_ManagerClass
	{
		internal bool _isPlayTimerEnabled = true;
		internal bool _isMasterTimerEnabled = true;
		internal string _timerText = "";

		public void Pause_PlayTimer() { _isPlayTimerEnabled = false; }
		public void Resume_PlayTimer() { _isPlayTimerEnabled = true; }
		public void Pause_MasterTimer() { _isMasterTimerEnabled = false; }
		public void Resume_MasterTimer() { _isMasterTimerEnabled = true; }
	}
}
