// Stand-in for CommunityToolkit.Maui.Core's MediaElementState.
namespace CommunityToolkit.Maui.Core
{
    public enum MediaElementState
    {
        None,
        Opening,
        Buffering,
        Playing,
        Paused,
        Stopped,
        Failed
    }
}
