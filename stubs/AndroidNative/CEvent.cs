// Stand-in for UnionAssets.FLE.CEvent, the event object of the Android Native plug-in's event
// dispatcher (outside code no registry serves): a plain stand-in. Only the game's own delegate
// DataEventHandlerFunction (src/UnionAssets/FLE/DMDataGameManager.cs) names it; nothing uses its members.
namespace UnionAssets.FLE
{
    public class CEvent
    {
    }
}
