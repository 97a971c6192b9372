/*
 * Holds the stack of blocks for one gate, using turnOnDoorCount as the stack height. TurnOn
 * enables the next block by index and TurnOff disables the most recently enabled one. Create
 * builds the blocks and Init hides them all.
 */
using UnityEngine;

public class PlayBlockContainer : MonoBehaviour
{
    public int turnOnDoorCount { get; private set; }

    private PlayBlock[] _arrBlock;

    private Transform _transform;
    
    public void Create(UnityEngine.Object doorPref, int gateIndex)
    {
        _transform = transform;
        _arrBlock = new PlayBlock[DMPlayManager.BlockCountPerContainer];

        // The first block sits at y −0.1 and each later one 0.6 lower in the container's local
        // space, so index 0 is the top block; the third block, for example, sits at −1.3.
        Vector3 vec3Pos = new Vector3(0f, -0.1f, 0f);
        Vector3 vec3Scale = new Vector3(1f, DMPlayManager.BlockHeight, 1f);

        for(int i = 0; i < DMPlayManager.BlockCountPerContainer; ++i)
        {
            Transform blockTrans = (Instantiate(doorPref) as GameObject).transform;
            blockTrans.parent = _transform;
            blockTrans.localPosition = vec3Pos;
            blockTrans.localScale = vec3Scale;
            PlayBlock block = blockTrans.GetComponent<PlayBlock>();
            _arrBlock[i] = block;
            block.Create(this, gateIndex);
            vec3Pos.y -= 0.6f;
        }

        Init();
    }
        

    public void Init()
    {
        for (int i = 0; i < _arrBlock.Length; ++i)
        {
            _arrBlock[i].Init();
        }

        turnOnDoorCount = 0;
    }    

    public bool TurnOn()
    {                
        // Refuses once every block is on.
        if(turnOnDoorCount == DMPlayManager.BlockCountPerContainer) 
        {
            return false;
        }

        // Fails without changing the count if the next block reports it is already on.
        if (!_arrBlock[turnOnDoorCount].TurnOn())
        {            
            return false;
        }

        ++turnOnDoorCount;

        return true;
    }

    public void TurnOff()
    {        
        // An empty stack is logged and left unchanged.
        if(turnOnDoorCount <= 0)
        {            
            Debug.Log("Error! turnOnDoorCount is " + turnOnDoorCount);
            return;
        }

        --turnOnDoorCount;
        // The count is decremented first so that it indexes the last enabled block; for example, a
        // count of 3 disables index 2.
        _arrBlock[turnOnDoorCount].Init();
    }
}
