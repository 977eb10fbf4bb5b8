/*
 * Pools popup clouds. MakePopupCloud takes the first inactive cloud or instantiates a new one
 * under this object, then moves it to the target and activates it.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupController : MonoBehaviour
{
    public static PopupController instance;

    public PopupText popupCloudPref;

    private List<PopupText> popupClouds = new List<PopupText>();

    private void Awake()
    {
        CreateSingleton();
    }

    private void CreateSingleton()
    {
        instance = this;
    }

    public void MakePopupCloud(Transform target)
    {
        PopupText popupCloud = GetFreePopupCloud();

        popupCloud.transform.position = target.position;
        popupCloud.gameObject.SetActive(true);
    }

    private PopupText GetFreePopupCloud()
    {
        foreach (PopupText popupCloud in popupClouds)
        {
            // A cloud is free again once its object is deactivated; the pool only grows, because
            // nothing here destroys clouds.
            if (!popupCloud.gameObject.activeSelf)
                return popupCloud;
        }

        return CreatePopupCloud();
    }

    private PopupText CreatePopupCloud()
    {
        PopupText newPopupCloud = Instantiate(popupCloudPref, transform);
        popupClouds.Add(newPopupCloud);

        return newPopupCloud;
    }
}
