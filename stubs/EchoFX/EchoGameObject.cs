// Stand-in for EchoGameObject of the Echo Logic "EchoFX" shader framework (outside code no registry
// serves): a plain stand-in. Add puts the component on the object (or returns the one already there)
// and keeps its options; ShaderSet_echoRGBA keeps the colour, ShaderPropertiesSubmit marks it as
// submitted. Nothing is drawn.
using UnityEngine;

public class EchoGameObject : MonoBehaviour
{
    private bool fixScale;
    private bool addChildren;
    private Material outlineMat;
    private Material overlayMat;
    private Vector4 echoRGBA = new Vector4(1f, 1f, 1f, 1f);
    private Vector4 submittedEchoRGBA = new Vector4(1f, 1f, 1f, 1f);

    public static EchoGameObject Add(GameObject igo, bool ifixScale = false, bool iaddchildren = false,
        Material ioutlinemat = null, Material ioverlaymat = null)
    {
        EchoGameObject echo = igo.GetComponent<EchoGameObject>();
        if (echo == null)
        {
            echo = igo.AddComponent<EchoGameObject>();
        }
        echo.fixScale = ifixScale;
        echo.addChildren = iaddchildren;
        echo.outlineMat = ioutlinemat;
        echo.overlayMat = ioverlaymat;
        return echo;
    }

    public void ShaderSet_echoRGBA(Vector4 ival)
    {
        echoRGBA = ival;
    }

    public void ShaderPropertiesSubmit()
    {
        submittedEchoRGBA = echoRGBA;
    }
}
