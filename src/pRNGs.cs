/// <summary>
/// Names three random number generator choices: native .NET, Mersenne Twister and the crypto
/// service provider.
/// </summary>
public enum pRNGs { RngNativeDotNet, RngMersenneTwister, RngCryptoServiceProvider };
