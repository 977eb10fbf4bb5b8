/*
 * Sets static platform flags once in Awake: isAndroid on Android, isWindows in the Windows editor
 * or player; on any other platform both stay false.
 */
using UnityEngine;

public class GlobalSettings : MonoBehaviour 
{
	public static bool isAndroid { get; private set; }
	public static bool isWindows { get; private set; }

	void Awake () 
	{
		DefinePlatform();
	}

	void DefinePlatform()
	{
		switch(Application.platform)
        {
            case RuntimePlatform.Android:
                isAndroid = true;
                break;
            case RuntimePlatform.WindowsEditor:
                isWindows = true;
                break;
            case RuntimePlatform.WindowsPlayer:
                isWindows = true;
                break;
        }
	}
}
