// Stand-in for the cutscene plugin's Cutscene component, which a cutscene prefab carries and the
// game starts and rewinds. Plain state: nothing is played and no time advances.
using UnityEngine;

public class Cutscene : MonoBehaviour {
	public bool playing;

	public void Play()
	{
		playing = true;
	}

	// Starts the cutscene again from its beginning.
	public void Rewind()
	{
		playing = true;
	}

	// The stand-in carries no tracks, so its length is zero.
	public float GetTotalTime()
	{
		return 0f;
	}
}
