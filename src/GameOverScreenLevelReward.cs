/*
 * Level-up popup driven by the Animator bool "popup". Awake hides it, and every Show call adds
 * proMoneyReward pro money before showing the popup, so each call grants the reward again.
 */
using UnityEngine;

public class GameOverScreenLevelReward : MonoBehaviour
{
    [SerializeField]
    public int proMoneyReward = 10;

    private Animator animator;

    private const string BOOLLEAN_NAME = "popup";
    private const bool SHOWN = true;
    private const bool HIDDEN = false;

    private void Awake()
    {
        Initialize();
        Hide();
    }

    private void Initialize()
    {
        animator = GetComponent<Animator>();
    }

    public void Show()
    {
        RewardPlayer();
        animator.SetBool(BOOLLEAN_NAME, SHOWN);
    }

    private void RewardPlayer()
    {
        Bank.AddProMoney(proMoneyReward);
    }

    public void Hide()
    {
        animator.SetBool(BOOLLEAN_NAME, HIDDEN);
    }
}
