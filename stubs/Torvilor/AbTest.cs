// Stands in for AbTest, the studio SDK's A/B test state.
public static class AbTest
{
    /// <summary>Set by a test (or the SDK) when an A/B configuration is in force.</summary>
    public static bool IsOpenABTest;
    public static string confVersion = "";
}
