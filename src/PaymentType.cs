/*
 * Lists payment currencies: simple money, pro money or real money.
 */
using UnityEngine;

public enum PaymentType {
    SimpleMoney,
    ProMoney,
    RealMoney,
}
