/// <summary>
/// Enums the game compares with bytes from the server or the mission data, so each member's value
/// is what matters.
/// </summary>

// Challenge result of a Flag mail (MailData.mGameResult): Win and Lose when the player challenged,
// ChallengedWin and ChallengedLose when someone challenged the player. Win is the field's default.
public enum eWinOrLose { Win = 0, Lose, ChallengedWin, ChallengedLose };

// MissionData.SceneType. Scene art sets are numbered from 1 (MMapManage falls back to set 1).
public enum eMapScene { Forest = 1, Snow, Sand };

// Novice status from the server: 1 after car creation means the tutorial is shown; 2 (skipped)
// and 3 (finished) are sent as plain numbers.
public enum eNoviceStep { SHOW = 1 };

// Cost type of store and race-shop items: 1 is coin, 2 is oil.
public enum eStoreCostType { Coin = 1, Oil = 2 };
