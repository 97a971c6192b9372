/*
 * Picks a graphics tier from the device's shader level, core count, video memory and screen size,
 * capped by the current Unity quality level. From that tier it derives limits: how many home
 * objects may fall at once, particle counts for blocked effects, how many point lights may be in
 * use, and whether play specials need lights. Create must run before DMHomeManager.Create, which
 * reads gameQuality. SetGameQuality changes the tier later without touching these limits.
 */
using UnityEngine;

public class DMQualityManager : MonoBehaviour
{
    #region Unique
    protected static DMQualityManager instance = null;
    public static DMQualityManager Instance { get { return instance; } }
    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }
    void OnApplicationQuit()
    {
        instance = null;
    }
    #endregion

    #region Common
    public DMGameQuality gameQuality { get; private set; }
    public void SetGameQuality(DMGameQuality quality)
    {
        gameQuality = quality;
    }

    public int maxUsingPointLightCount { get; private set; }
    public int homeMaxFallingObjCountAtOnce { get; private set; }
    public float homeFallingObjAtomEffectBlockedMaxParticleCount { get; private set; }
    public float homeFallingObjAtomEffectBlockedParticleSize { get; private set; }
    public bool needToGetLightForPlaySpecial { get; private set; }

    public void Create()
    {
        instance = this;

        needToGetLightForPlaySpecial = true;
        homeFallingObjAtomEffectBlockedParticleSize = 0.07f;
        // Starts at 8 home objects, plus 2 on screens taller than 1.5 times their width or 1 above
        // 1.4, and the tier then adds more. A 1080x1920 screen at High allows 8 + 2 + 8 = 18.
        homeMaxFallingObjCountAtOnce = 8;
        float screenrate = (float)Screen.height / Screen.width;
        if (screenrate > 1.5f)
            homeMaxFallingObjCountAtOnce += 2;
        else if (screenrate > 1.4f)
            homeMaxFallingObjCountAtOnce += 1;
        // Level 0 maps to Lowest, 1 to Low, 2 to Med and anything higher to High.
        switch (AutoChooseQualityLevel())
        {
            case 0:
                gameQuality = DMGameQuality.Lowest;
                needToGetLightForPlaySpecial = false;
                homeFallingObjAtomEffectBlockedMaxParticleCount = 100;
                maxUsingPointLightCount = 3;
                break;
            case 1:
                gameQuality = DMGameQuality.Low;
                homeMaxFallingObjCountAtOnce += 2;
                homeFallingObjAtomEffectBlockedMaxParticleCount = 500f;
                maxUsingPointLightCount = 3;
                break;
            case 2:
                gameQuality = DMGameQuality.Med;
                homeMaxFallingObjCountAtOnce += 5;
                homeFallingObjAtomEffectBlockedMaxParticleCount = 1000f;
                maxUsingPointLightCount = 4;
                break;
            default:
                gameQuality = DMGameQuality.High;
                homeMaxFallingObjCountAtOnce += 8;
                homeFallingObjAtomEffectBlockedMaxParticleCount = 2000f;
                maxUsingPointLightCount = 4;
                break;
        }
    }
    #endregion

    #region AutoChoosePlayEnvironmentByProcessorSpec
    int AutoChooseQualityLevel()
    {
        int graphicsShaderLevel = SystemInfo.graphicsShaderLevel;
        int graphicsMemorySize = SystemInfo.graphicsMemorySize;
        int processorCount = SystemInfo.processorCount;

        // Hardware score: the shader level sets a base, the core count multiplies it by 0.4 to 3,
        // and video memory doubles or halves it. Shader level 30, 4 cores and 1024 MB give 3000 *
        // 2 * 2 = 12000.
        float choosingfactor = 1f;
        if (graphicsShaderLevel < 10)
        {
            choosingfactor = 1000f;
        }
        else if (graphicsShaderLevel < 20)
        {
            choosingfactor = 1300f;
        }
        else if (graphicsShaderLevel < 30)
        {
            choosingfactor = 2000f;
        }
        else
        {
            choosingfactor = 3000f;
        }

        if (processorCount >= 6)
        {
            choosingfactor *= 3f;
        }
        else if (processorCount >= 3)
        {
            choosingfactor *= 2f;
        }
        else if (processorCount >= 2)
        {
            choosingfactor *= 1.5f;
        }
        else
        {
            choosingfactor *= 0.4f;
        }

        if (graphicsMemorySize >= 512)
        {
            choosingfactor *= 2f;
        }
        else if (graphicsMemorySize <= 128)
        {
            choosingfactor /= 2f;
        }

        int scrwidth = Screen.width;
        int scrheight = Screen.height;
        // Screen cost grows with pixel count: 1920x1080 gives (2073600 + 120000) * 0.00003 =
        // 65.808.
        float scrfactor = ((scrwidth * scrheight) + 120000) * 0.00003f;

        float[] fltlevels = { 5f, 30f, 80f, 130f, 200f, 320f };
        int retlevel = 0;
        int qlevelmax = QualitySettings.GetQualityLevel();
        // Each step up needs the score to beat the screen cost times the next threshold, and the
        // result never exceeds the current quality level. A score of 12000 against 65.808 beats
        // the thresholds for 30, 80 and 130 (8555) but not 200 (13162), giving 3 if the current
        // level allows it.
        for (int i = 0; i < qlevelmax; ++i)
        {
            if (choosingfactor > (scrfactor * fltlevels[i + 1]))
                retlevel = i + 1;
            else
                break;
        }
        return retlevel;
    }
    #endregion
}
