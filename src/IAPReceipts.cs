using System;

/// <summary>A store receipt as the purchasing module writes it.</summary>
[Serializable]
public class IAPReceipts
{
    public string Payload;
}

/// <summary>The Google Play part of a receipt's Payload.</summary>
[Serializable]
public class GooglePayload
{
    public string json;
    public string signature;
}
