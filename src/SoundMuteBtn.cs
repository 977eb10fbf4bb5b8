/*
 * Sound toggle whose icon's active state mirrors AudioSettings.isMute on enable and after each
 * click. Each click passes the negation of isMute to SetActiveSounds.
 */
using UnityEngine;

public class SoundMuteBtn : MonoBehaviour
{
    [SerializeField]
    public GameObject soundActiveIcon;

    private void OnEnable()
    {
        UpdateState();
    }

    private void UpdateState()
    {
        bool currentState = AudioSettings.isMute;
        soundActiveIcon.SetActive(currentState);
    }

    public void OnMuteBtnClick()
    {
        bool currentState = AudioSettings.isMute;
        AudioSettings.instance.SetActiveSounds(!currentState);
        UpdateState();
    }
}
