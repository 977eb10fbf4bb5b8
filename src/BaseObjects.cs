/*
 * Shows or hides the swing together with the platform. ShowOnlyPlatform keeps the platform shown
 * while hiding the swing at once through Swing's immediate hide.
 */
using UnityEngine;

public class BaseObjects : MonoBehaviour
{
    public static BaseObjects instance;

    public GameObject platform;

    private void Awake()
    {
        CreateSingleton();
    }

    private void CreateSingleton()
    {
        instance = this;
    }

    public void Show()
    {
        Swing.instance.ShowSwing();
        SetActivePlatform(true);
    }

    public void Hide()
    {
        Swing.instance.HideSwing();
        SetActivePlatform(false);
    }

    public void ShowOnlyPlatform()
    {
        Swing.instance.HideImmediately();
        SetActivePlatform(true);
    }

    private void SetActivePlatform(bool isActive)
    {
        platform.SetActive(isActive);
    }
}
