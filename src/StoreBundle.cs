using System;

/// <summary>A store item and its price in the "RM" virtual currency.</summary>
public class StoreBundle
{
    public string itemId;
    public uint cost;
}

/// <summary>Result of the "GetGameInformation" cloud script.</summary>
[Serializable]
public class GameDetailData
{
    public int timestamp;
}

/// <summary>Result of the "convertVirtualCurrency" cloud script.</summary>
[Serializable]
public class CurrencyConvertResult
{
    public int currency;
}
