// Stand-in for NodeCanvas.Framework's Status enum (library not available here).
namespace NodeCanvas.Framework
{
    public enum Status
    {
        Failure = 0,
        Success = 1,
        Running = 2,
        Resting = 3,
    }
}
