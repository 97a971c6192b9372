// Stand-in for EchoLight of the Echo Logic "EchoFX" shader framework (outside code no registry
// serves): a plain stand-in that keeps the light distance the game sets. It lights nothing.
using UnityEngine;

public class EchoLight : MonoBehaviour
{
    public float dist;
}
