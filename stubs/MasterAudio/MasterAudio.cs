// Stand-in for DarkTonic MasterAudio (audio plug-in, outside code no registry serves): a plain
// stand-in. The game only names the namespace in two `using` directives, so this placeholder class is
// all there is.
namespace DarkTonic.MasterAudio
{
    public class MasterAudio
    {
    }
}
