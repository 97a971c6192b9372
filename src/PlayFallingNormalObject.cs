/*
 * A normal play cube. Its Init re-rolls a dark grey spark colour with a random alpha and applies
 * the current wave's drag, and its destroy particles are tinted grey.
 */
using UnityEngine;

public class PlayFallingNormalObject : PlayFallingObject
{
    protected override void Awake()
    {
        base.Awake();
        abilityType = FallingObjAbilityType.Normal;
    }

    public override void Init()
    {
        base.Init();

        float startFloat = Random.Range(0.1f, 0.3f);
        float r = startFloat;
        float g = startFloat;
        float b = startFloat;
        // The grey level is 0.1–0.3 and the alpha falls anywhere from 0 to collisionPSAlpha.
        collisionPSColor = new Color(r, g, b, collisionPSAlpha - Random.Range(0f, collisionPSAlpha));
        
        // Drag is read at every Init, so a recycled cube picks up the current wave's value.
        rigidbody.drag = DMPlayManager.Instance.currWaveNormalObjDrag;
    }

    public override void CreateDestroyPS(UnityEngine.Object objDestroyPSPref)
    {
        base.CreateDestroyPS(objDestroyPSPref);
        destroyPS.startColor = Color.gray;
    }
}
