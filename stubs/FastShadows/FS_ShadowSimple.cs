// Stand-in for FS_ShadowSimple of the "Fast Shadows" plug-in (a blob shadow, outside code no registry
// serves): a plain stand-in that keeps its projection distance and, through Behaviour, its enabled
// state. It draws nothing.
using UnityEngine;

public class FS_ShadowSimple : MonoBehaviour
{
    public float maxProjectionDistance;
}
