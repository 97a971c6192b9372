/*
 * Builds the gates in Start. For each gate it places a block container and a fail checker at the
 * same x, stepping from ScreenHalfWidthIn3D toward smaller x. It also stores each container in
 * DMPlayManager.arrBlockContainer at the gate's index.
 */
using UnityEngine;

public class PlayBottomContainer : MonoBehaviour
{
    private void Start()
    {
        Transform _transform = transform;
        float startPos = DMGameManager.ScreenHalfWidthIn3D;
        float blockOffset = 0.5f;
        float blockWidth = DMPlayManager.BlockWidth;
        float blockCheckerScaleY = 2f;
        float blockContainerPosY = -0.5f;
        float blockCheckerPosY = -4f;

        Vector3 vec3BlockContainerScale = new Vector3(blockWidth, 1f, 1f);
        Vector3 vec3BlockCheckerScale = new Vector3(blockWidth, blockCheckerScaleY, 1f);

        var blockContainerPref = Resources.Load("Prefab/3D/BlockContainer") as GameObject;
        var blockPref = Resources.Load("Prefab/3D/Block") as GameObject;
        var failCheckerPref = Resources.Load("Prefab/3D/BlockFailChecker") as GameObject;

        Transform blockContainerTrans, failCheckerTrans; PlayBlockContainer blockContainer;

        // The first gate is centred half a pitch in from startPos, and gates are spaced blockWidth
        // + 0.5 apart. For example, startPos 5 and width 2 give centres at 3.75, 1.25 and −1.25.
        float posX = startPos - ((blockWidth + blockOffset) * 0.5f);        
        for (int i = 0; i < DMPlayManager.GateCount; ++i)
        {
            blockContainerTrans = (Instantiate(blockContainerPref) as GameObject).transform;
            blockContainerTrans.parent = _transform;
            blockContainerTrans.localPosition = new Vector3(posX, blockContainerPosY, 0f);
            blockContainerTrans.localScale = vec3BlockContainerScale;
            blockContainer = blockContainerTrans.GetComponent<PlayBlockContainer>();
            // arrBlockContainer needs at least GateCount slots.
            DMPlayManager.Instance.arrBlockContainer[i] = blockContainer;
            blockContainer.Create(blockPref, i);

            failCheckerTrans = (Instantiate(failCheckerPref) as GameObject).transform;
            failCheckerTrans.parent = _transform;
            // The checker sits below the gate.
            failCheckerTrans.localPosition = new Vector3(posX, blockCheckerPosY, 0f);
            failCheckerTrans.localScale = vec3BlockCheckerScale;

            posX -= blockWidth + blockOffset;
        }                        
    }
}
