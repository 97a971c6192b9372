// Stand-in for the namespace UnityEngine.SocialPlatforms (Unity engine, not rebuilt): the game imports it
// and uses nothing from it; this placeholder makes the using directive bind.
namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform { }
}
