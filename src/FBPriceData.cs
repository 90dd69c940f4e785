/*
 * Describes a coin pack's coins, price, free coins and sale label, and maps pack identifiers to
 * coin amounts. getCoin returns a fixed amount for each named pack. For MobilePack it converts a
 * positive price into coins through COURSE, and it returns 0 for unknown names.
 */
using System;
using UnityEngine;

public class FBPriceData {
    public const string PACK1 = "coinspack1";
    public const string PACK2 = "coinspack2";
    public const string PACK3 = "coinspack3";
    public const string PACK4 = "coinspack4";
    public const string PACK5 = "coinspack5";
    /// <summary>
    /// The getCoin switch compares strings case-sensitively, so this key's capitals must match
    /// exactly.
    /// </summary>
    public const string PACK6 = "CoinsPack6";

    public const string OFFER_PACK1 = "OfferPack1";

    public const string OFFER_PACK3 = "OfferPack3";
    public const string OFFER_PACK4 = "OfferPack4";
    public const string MOBILE_PACK = "MobilePack";

    public int coins;
    public float price;
    public int freeCoins;
    public float oldPrice;
    public const float COURSE = 0.053392857f;
    public string name;
    public string sale;
    public string pricepoint_id;
    public float quantity;


	public FBPriceData(int _coins, float _price, string _name, int _freeCoins = 0, string _sale = "") {
        coins = _coins;
        price = _price;
        name = _name;
        freeCoins = _freeCoins;
        sale = _sale;
        quantity = 1;
    }

    /// <summary>
    /// Returns price as a percentage of oldPrice, so price 2 and oldPrice 4 give "50". The
    /// constructor leaves oldPrice at 0, so it must be assigned before this is called.
    /// </summary>
    public string GetSale() {
        return (price / oldPrice * 100).ToString();
    }  



    public bool isOffer() {
        return !String.IsNullOrEmpty(sale);
    }

    public static float getCoin(string packName, float price = 0)
    {
        switch (packName)
        {
            case PACK1:
                return 56f;
            case PACK2:
                return 100f;
            case PACK3:
                return 230f;
            case PACK4:
                return 470f;
            case PACK5:
                return 1180f;
            case PACK6:
                return 2300f;
            case OFFER_PACK1:
                return 56f;
            case OFFER_PACK3:
                return 200f;
            case OFFER_PACK4:
                return 400f;
            case MOBILE_PACK:
                if (price > 0)
                {
                    // Price 5.34 divided by 0.053392857 is about 100.01, which floors to 100
                    // coins. A price of 0 or less breaks out and falls to the final return 0.
                    return Mathf.Floor(price / COURSE);
                }
                break;
        }
        return 0f;
    }

}
