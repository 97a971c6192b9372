/*
 * Declares two event callback delegates, one taking a CEvent, plus a frame-holder interface.
 */
namespace UnionAssets.FLE
{
    public delegate void DataEventHandlerFunction(CEvent e);
    public delegate void EventHandlerFunction();
}

public interface TPFrameHolder
{
    void addFrame(TPFameInfo frame);
}
