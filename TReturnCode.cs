namespace TestRvConverter
{
    /// <summary>
    /// Codes returned by RvConverterDLL.dll; only the members the program uses.
    /// </summary>
    public enum TReturnCode
    {
        rcFail = 0,
        rcSuccess = 1,
        rcUnAuthorized = -1
    }

    public enum TValueUnit
    {
        uMM
    }

    public enum TVectSide
    {
        vsComp,
        vsSold
    }
}
