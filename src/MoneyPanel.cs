/*
 * While the panel is enabled, refreshes the simple and pro money labels from Bank's static totals
 * every updatePeriod seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MoneyPanel : MonoBehaviour
{
    [SerializeField, Space(6)]
    public Text simpleMoneyField;
    [SerializeField]
    public Text proMoneyField;

    [SerializeField]
    public float updatePeriod = .5f;
    
    private WaitForSeconds timer;

    private void OnEnable()
    {
        Initialize();
        StartObserve();
    }

    private void Initialize()
    {
        // Created on each enable, so a changed updatePeriod takes effect the next time the panel
        // is enabled.
        timer = new WaitForSeconds(updatePeriod);
    }

    private void StartObserve()
    {                
        StartCoroutine("ObserveAsync");
    }
    
    private IEnumerator ObserveAsync()
    {
        while (true)
        {
            UpdateData();
            yield return timer;
        }
    }

    private void UpdateData()
    {
        simpleMoneyField.text = Bank.simpleMoney.ToString();
        proMoneyField.text = Bank.proMoney.ToString();
    }

    private void OnDisable()
    {
        // Stops the refresh loop, so a later OnEnable does not start a second loop alongside it.
        StopAllCoroutines();
    }
}
