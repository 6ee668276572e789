/*
 * Maps TReturnCode values to display strings and to their underlying integer, which is the same
 * value TestSC.Test1 compares against rcSuccess.
 */
namespace TestRvConverter;

// ReSharper disable once IdentifierTypo
public static class sReturnCode
{
    // ReSharper disable once CognitiveComplexity
    public static string Str(TReturnCode aReturnCode)
    {
        var result = "";
        switch (aReturnCode)
        {
            case TReturnCode.rcFail:
                result = "Fail";
                break;
            case TReturnCode.rcSuccess:
                result = "Successs";
                break;
            case TReturnCode.rcUnAuthorized:
                result = "UnAuthorized";
                break;
            // Any value without a case, including an out-of-range integer cast to TReturnCode,
            // yields an empty string.
            default:
                result = "";
                break;
        }

        return result;
    }

    public static int Int(TReturnCode aReturnCode)
    {
        return (int)aReturnCode;
    }
}
