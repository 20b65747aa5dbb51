// Stand-in for the Zallalin ads and billing SDK, which is not rebuilt: an ad prints `ad`, and a purchase
// answers unpaid (`purchase KEY: not paid`) and calls nothing. Only a test's own call to AnswerPaidForTest
// makes it answer paid.
using UnityEngine;

public class ZallalinSDK
{
    internal static ZallalinSDK instance;
    bool adsClosed;
    bool answerPaid;

    public static ZallalinSDK Instance()
    {
        return instance ?? (instance = new ZallalinSDK());
    }

    public void ShowInterstisialAdmob(string placement)
    {
        if (!adsClosed)
        {
            Engine.Print("ad");
        }
    }

    public void CloseAdMobeInterstitialAllTheTime()
    {
        adsClosed = true;
    }

    public void BillItem(ZallalinComponent buyer, string key)
    {
        Engine.Print("purchase " + key + (answerPaid ? ": paid" : ": not paid"));
        if (answerPaid)
        {
            buyer.BuySucceeded();
        }
    }

    /// <summary>
    /// For a test's own call only.
    /// </summary>
    public void AnswerPaidForTest()
    {
        answerPaid = true;
    }
}

public class ZallalinComponent : MonoBehaviour
{
    public virtual void BuySucceeded()
    {
    }
}
