// Stand-in for the in-app billing plug-in (class buy): product data is always ready; a purchase is never paid.
using UnityEngine;

public static class buy
{
    public static int productDataState;
    static int state, frame;

    // 1 (waiting) reads as 2 (not paid) from the frame after the purchase; only a caller's own 3 means paid.
    public static int buyState { get { return state == 1 && Time.frameCount > frame ? 2 : state; } set { state = value; } }

    public static void CanBuy() { }
    public static void RequestProductData() { productDataState = 1; }
    public static void BuySomeThing(int id) { Debug.Log("Billing: purchase of product " + id); frame = Time.frameCount; }
}
