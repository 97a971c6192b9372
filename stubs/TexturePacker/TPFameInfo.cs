// Stand-in for TPFameInfo (sic) of the TexturePacker Unity util (outside code no registry serves): a
// plain stand-in. Only the game's own interface TPFrameHolder (src/UnionAssets/FLE/DMDataGameManager.cs)
// names it; nothing uses its members.
public class TPFameInfo
{
}
