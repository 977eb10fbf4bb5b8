/*
 * Fills a bank entry's count text and icon sprite from the given bank product.
 */
using UnityEngine;
using UnityEngine.UI;


public class BankItemProductBase : MonoBehaviour
{
    [SerializeField]
    public Text productCountField;
    [SerializeField]
    public Image productIcon;

    public void Setup(ScrOb_BankItem bankItem)
    {
        productCountField.text = bankItem.GetCountString();
        productIcon.sprite = bankItem.icon;
    }
}
