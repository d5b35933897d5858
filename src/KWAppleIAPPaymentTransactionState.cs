/// <summary>
/// Payment transaction states, from unknown through purchasing to purchased, failed or restored.
/// </summary>
public enum KWAppleIAPPaymentTransactionState
{
    Unknown,
    Purchasing,
    Purchased,
    Failed,
    Restored,
}
