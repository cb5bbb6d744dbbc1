// Stand-in for the device service (the game's DeviceManager that plays sounds on the phone).
// It is not the real one: no sound is played, each clip is only written to the log.
using UnityEngine;

public class DeviceManager : csSingleton<DeviceManager>
{
	public void PlaySound(AudioClip clip)
	{
		print("sound : " + (clip != null ? clip.name : "(none)"));
	}
}
