/// <summary>
/// Lists two app markets, Google Play and the Amazon Appstore, as enum values.
/// </summary>
public enum UniRateMarketType
{
    GooglePlay,
    AmazonAppstore
}
