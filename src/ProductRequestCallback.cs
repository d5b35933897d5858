/// <summary>
/// Callback that receives product data after a product request.
/// </summary>
public delegate void ProductRequestCallback(KWAppleIAPProductData productData);
