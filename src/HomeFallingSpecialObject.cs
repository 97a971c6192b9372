/*
 * A home cube variant with the OnlyLight ability. When it is shot, it picks a random saturated
 * tint and borrows a point light from DMGameManager to glow in that tint. It also tints its echo
 * shader and the home dust particles and colours its collision sparks to match. Init hands the
 * light back, and a press tells the light to stop over the length of the blocked clip.
 */
using UnityEngine;

public class HomeFallingSpecialObject : HomeFallingObject
{
    private SpecialFallingObjectLight fallingObjLight;
    private EchoGameObject echoObj;

    protected override void Awake()
    {
        base.Awake();        
        // Set after base.Awake; because this type is not Normal, the container returns these cubes
        // to the special pool.
        abilityType = FallingObjAbilityType.OnlyLight;
    }

    protected override void Start()
    {                
        // The echo component is added before base.Start runs.
        echoObj = this.gameObject.AddComponent<EchoGameObject>();

        base.Start();
    }

    public override void Init()
    {
        base.Init();

        if (fallingObjLight != null)
        {
            DMGameManager.Instance.ReturnSpecialFallingObjectLight(fallingObjLight);
            fallingObjLight = null;
        }
    }
    
    public void Shoot(FallingObjAbilityType abilityType, float size)
    {
        base.Shoot(size);        
        
        float r, g, b;

        // One channel is set to 1 and the other two each get 0–0.75. For example, rndValue 1 with
        // draws 0.2 and 0.5 gives (0.2, 1, 0.5).
        float startValue = Random.Range(0f, 0.75f);
        float startValue2 = Random.Range(0f, 0.75f);
        // Integer Random.Range excludes its upper bound, so the result is 0, 1 or 2.
        int rndValue = Random.Range(0, 3);

        switch(rndValue)
        {
            case 0:
                r = 1;
                g = startValue;
                b = startValue2;
                break;
            case 1:
                r = startValue;
                g = 1;
                b = startValue2;
                break;
            default:
                r = startValue;
                g = startValue2;
                b = 1;
                break;
        }

        SetFallingObjLight(r, g, b);
        SetCollisionColor(r, g, b);
    }

    private void SetFallingObjLight(float r, float g, float b)
    {
        fallingObjLight = DMGameManager.Instance.GetSpecialFallingObjectLight();
        // The light pool may be empty; then the cube gets no light, echo tint or dust tint, but
        // SetCollisionColor still runs.
        if (fallingObjLight != null)
        {
            float rndTime = Random.Range(4f, 6f);
            fallingObjLight.StartIllumination(new Color(r, g, b), 1, rndTime);
            Transform tmpTrans = fallingObjLight.GetTransform();
            tmpTrans.parent = transform;
            tmpTrans.localPosition = Vector3.zero;

            float partColor = 0.7f;
            float partValue = 0.5f;

            // Each channel becomes 0.7 + 0.5c, so a full channel gives 1.2 and an empty one 0.7;
            // for example, (0.2, 1, 0.5) gives (0.8, 1.2, 0.95).
            Vector4 echoRGBA = new Vector4(partColor + partValue * r, partColor + partValue * g, partColor + partValue * b, 1f);
            echoObj.ShaderSet_echoRGBA(echoRGBA);
            echoObj.ShaderPropertiesSubmit();

            DM3DContainer.Instance.SetNewHomeDustPSStartColor(new Color(echoRGBA.x, echoRGBA.y, echoRGBA.z));
        }
    }

    private void SetCollisionColor(float r, float g, float b)
    {                
        // The same small offset is added to all three channels, so a channel already at 1 can go
        // above 1.
        float a = Random.Range(0f, 0.1f);
        collisionPSColor = new Color(r + a, g + a, b + a, collisionPSAlpha);
    }

    public override void Clicked()
    {
        base.Clicked();
        if (fallingObjLight != null)
        {
            fallingObjLight.StopIllumination(DMSoundManager.Instance.fallingObjBlockedAudioClip.length);
        }
    }
}
