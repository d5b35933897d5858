/// <summary>
/// Callback that receives a payment transaction after a purchase.
/// </summary>
public delegate void PurchaseProductCallback(KWAppleIAPPaymentTransaction paymentTransaction);
