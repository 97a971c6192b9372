/*
 * Lays out a fixed grid of obstacle slots, pools cube and cylinder obstacles, and moves them
 * between a free pool, an in-use list and hide/show animation lists as waves change. CreateArrange
 * sizes the grid from Start, and CreateObjects then builds the pools over several frames.
 * ChangeArrange drives each rearrangement: hide some or all obstacles, wait for the show request,
 * place new ones on random free slots, fade them in, then start the playing animation. Every path
 * that frees a slot clears its isBorrowed flag and re-adds its arrange to _lEmptyObsArrange,
 * keeping the two in step.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PlayObstacleContainer : MonoBehaviour
{
    /// <summary>
    /// Odd rows hold MaxColCount slots and even rows one fewer, giving the staggered layout
    /// CreateArrange builds.
    /// </summary>
    private const int MaxColCount = 5;
    public const int MaxRowCount = 5;
    public const float AniChangeArrangeDuration = 2.0f;
    public const float AniPlayingCycleDuration = 1.0f; // 회전, 확대/축소 주기

    public Mesh cubeMesh;
    public Mesh cylinderMesh;
    public PhysicMaterial physicMatNormal;
    public PhysicMaterial physicMatBouncy;
    List<PlayObstacleObject> lUnusedCubeObs;
    List<PlayObstacleObject> lUnusedCylinderObs;
    List<PlayObstacleObject> _lUsingObj;
    PlayObstaclePos[] _arrObstaclePos;
    List<PlayObstacleArrange> _lEmptyObsArrange;

    List<PlayObstacleObject> _lHideAniObstacle;
    List<PlayObstacleObject> _lShowAniObstacle;
    List<PlayObstacleObject> _lPosXAniObstacle;

    /// <summary>
    /// MaxObsCount is the pool size for each mesh type and the predict-mode show target when fewer
    /// than five rows fit.
    /// </summary>
    int MaxObsCount;
    int maxObsRowIndex;
    int _allObstaclePosCount;
    float MaxAlpha = 0.6f;
    public static float ObstacleMaxSize;
    float distObsHor;

    public bool isPaused { get; set; }
    public bool isChangeArrangeAnimating { get; private set; }
    /// <summary>
    /// waitingRequestShow lets EnuChangeArrange move from its hidden state to showing;
    /// needToRearrangeForPredictMode asks the running rearrangement to hide everything again for
    /// predict mode.
    /// </summary>
    bool waitingRequestShow;
    bool needToRearrangeForPredictMode;

    public float topLinePosY { get; private set; }

    //---------------------------------------------------------------------------------------
    // method

    void Start()
    {
        // CreateArrange must run first because the list capacities below use MaxObsCount.
        CreateArrange();

        lUnusedCubeObs = new List<PlayObstacleObject>(MaxObsCount);
        lUnusedCylinderObs = new List<PlayObstacleObject>(MaxObsCount);
        _lUsingObj = new List<PlayObstacleObject>(MaxObsCount);

        _lHideAniObstacle = new List<PlayObstacleObject>(MaxObsCount);
        _lShowAniObstacle = new List<PlayObstacleObject>(MaxObsCount);
        _lPosXAniObstacle = new List<PlayObstacleObject>(MaxObsCount);

        isChangeArrangeAnimating = false;
    }

    /// <summary>
    /// Builds the slot grid from the 3D view size. For example, with a view 9 wide and 14 high,
    /// distObsHor is 2, ObstacleMaxSize 0.7 and distObsVer 1.8. occupyHeight is then 14 - 4 - 0.9 =
    /// 9.1, so rowCount is (int)(9.1 / 1.8) = 5.
    /// </summary>
    void CreateArrange()
    {
        float viewHeight = DMGameManager.screenHeightIn3D;
        float viewWidth = DMGameManager.ScreenWidthIn3D;

        float CameraPosZ = 3;
        
        float OffsetTopBottom = 4;
        float AreaHeight = viewHeight - OffsetTopBottom;
        
        distObsHor = (viewWidth / 9f) * 2;
        
        ObstacleMaxSize = distObsHor * 0.35f;
        float distObsVer = distObsHor * 0.9f;

        float offsetFromTop = distObsVer * 0.5f;
        float occupyHeight = AreaHeight - offsetFromTop;
        int rowCount = (int)(occupyHeight / distObsVer);

        if (rowCount > MaxRowCount)
        {
            rowCount = MaxRowCount;
        }
        maxObsRowIndex = rowCount - 1;

        // Rows alternate 4 and 5 slots starting with 4, so 5 rows give 4*5 + 5/2 = 22 slots
        // (4+5+4+5+4) and 4 rows give 18.
        _allObstaclePosCount = 4 * rowCount + rowCount / 2;
        _arrObstaclePos = new PlayObstaclePos[_allObstaclePosCount];
        _lEmptyObsArrange = new List<PlayObstacleArrange>(_allObstaclePosCount);

        // With the full five rows, one row's worth of slots is held back: 22 - 5 = 17 obstacles
        // per mesh type, and normal waves are capped at (int)(17 * 0.8) = 13. With fewer rows
        // every slot can be used.
        if (maxObsRowIndex + 1 == MaxRowCount)
        {
            MaxObsCount = _allObstaclePosCount - rowCount;
        }
        else
        {
            MaxObsCount = _allObstaclePosCount;
        }
        DMLevelManager.Instance.MaxObsCountNormalWave = (int)(MaxObsCount * 0.8f);

        // In the example, row i sits at y = -4 + 0.9 + i*1.8, from -3.1 up to 4.1. Even rows put 4
        // slots at x = -3, -1, 1, 3 and odd rows put 5 at -4, -2, 0, 2, 4; every slot has z =
        // -CameraPosZ.
        float startPosZ = -OffsetTopBottom + offsetFromTop;
        float defaultPosX = -distObsHor * 1.5f;
        float posX1 = -distObsHor * 2f;
        int colCount;
        float posX;
        int count = 0;
        Vector3 vec3;
        for (int i = 0; i < rowCount; i++)
        {
            if (i % 2 == 0)
            {
                colCount = MaxColCount - 1;
                posX = defaultPosX;
            }
            else
            {
                colCount = MaxColCount;
                posX = posX1;
            }

            topLinePosY = startPosZ + (i * distObsVer);

            for (int j = 0; j < colCount; j++)
            {
                vec3 = new Vector3(posX, topLinePosY, -CameraPosZ);
                _arrObstaclePos[count] = new PlayObstaclePos(vec3);
                // Each arrange records the slot's index into _arrObstaclePos with its column and
                // row, and every slot starts free.
                _lEmptyObsArrange.Add(new PlayObstacleArrange(count, j, i));
                posX += distObsHor;
                count++;
            }
        }
    }

    public void CreateObjects()
    {
        StartCoroutine("EnumCreateObjects");
    }

    /// <summary>
    /// Instantiates one cube and one cylinder per frame, MaxObsCount of each, into the unused
    /// pools. It starts only after the current frame has rendered and tells DM3DContainer when the
    /// pools are full.
    /// </summary>
    IEnumerator EnumCreateObjects()
    {
        yield return new WaitForEndOfFrame();

        UnityEngine.Object obsCubePref = Resources.Load("Prefab/3D/ObstacleCube");
        UnityEngine.Object obsCylinderPref = Resources.Load("Prefab/3D/ObstacleCylinder");
        Transform thisTrans = this.transform;
        Transform obsTrans;
        PlayObstacleObject obsObj;

        for (int i = 0; i < MaxObsCount; i++)
        {
            obsTrans = (Instantiate(obsCubePref) as GameObject).transform;
            obsTrans.parent = thisTrans;
            obsObj = obsTrans.GetComponent<PlayObstacleObject>();
            obsObj.Create(this, ObstacleObjMeshType.Cube);
            lUnusedCubeObs.Add(obsObj);

            obsTrans = (Instantiate(obsCylinderPref) as GameObject).transform;
            obsTrans.parent = thisTrans;
            obsObj = obsTrans.GetComponent<PlayObstacleObject>();
            obsObj.Create(this, ObstacleObjMeshType.Cylinder);
            lUnusedCylinderObs.Add(obsObj);

            yield return null;
        }

        DM3DContainer.Instance.FinishCreatePlayObstacleObjects();
    }

    /// <summary>
    /// Every in-use obstacle gives back its slot and returns to its mesh type's pool. Obstacles
    /// still fading in give back only their slot, since they never left the unused pools. Obstacles
    /// fading out are still in _lUsingObj, so the first loop covers them. Running coroutines are
    /// left to Stop.
    /// </summary>
    public void Init()
    {
        PlayObstacleObject obsObj;

        for (int i = 0; i < _lUsingObj.Count; i++)
        {
            obsObj = _lUsingObj[i];

            _arrObstaclePos[obsObj.obsArrange.obsIndex].isBorrowed = false;
            _lEmptyObsArrange.Add(obsObj.obsArrange);

            obsObj.Init();

            switch (obsObj.objMeshType)
            {
                case ObstacleObjMeshType.Cube:
                    lUnusedCubeObs.Add(obsObj);
                    break;
                case ObstacleObjMeshType.Cylinder:
                    lUnusedCylinderObs.Add(obsObj);
                    break;
                default:
                    Debug.LogError(obsObj.name + " has weired mesh type : " + obsObj.objMeshType);
                    break;
            }
        }
        _lUsingObj.Clear();

        for (int i = 0; i < _lShowAniObstacle.Count; i++)
        {
            obsObj = _lShowAniObstacle[i];

            _arrObstaclePos[obsObj.obsArrange.obsIndex].isBorrowed = false;
            _lEmptyObsArrange.Add(obsObj.obsArrange);

            obsObj.Init();
        }
        _lShowAniObstacle.Clear();

        _lHideAniObstacle.Clear();
        _lPosXAniObstacle.Clear();

        isChangeArrangeAnimating = false;
    }

    public void Stop()
    {
        // This also ends EnumAnimatePlaying, whose loop has no other exit.
        StopAllCoroutines();
    }

    /// <summary>
    /// A call made while a rearrangement is running only updates the flags that EnuChangeArrange
    /// reads. Otherwise it stops every coroutine, picks what to hide and starts a new
    /// rearrangement.
    /// </summary>
    public void ChangeArrange(bool readyPredictMode, bool inPredictMode)
    {
        // predict mode 상태인데 predict mode 를 한번 더 하려는 경우에는 장애물을 보여줄 필요가 없다
        if (!waitingRequestShow && inPredictMode)
        {
            // waitingRequestShow stays false here, so the coroutine pauses after hiding until a
            // later call sets it.
            waitingRequestShow = false;
        }
        else
        {
            // predict mode 가 끝나고 장애물 재배치 애니메이션 중에 predict mode 로 또 들어가려는 경우
            if (readyPredictMode && isChangeArrangeAnimating)
            {
                needToRearrangeForPredictMode = true;
            }
            waitingRequestShow = true;
        }

        if (!isChangeArrangeAnimating)
        {
            Stop();

            // Predict mode clears the board, so every in-use obstacle is hidden; otherwise some
            // may stay.
            if (readyPredictMode || inPredictMode)
            {
                CalcHideObstacles(true);
            }
            else
            {
                CalcHideObstacles(false);
            }
            StartCoroutine("EnuChangeArrange", readyPredictMode);
        }
    }

    /// <summary>
    /// Fills _lHideAniObstacle, and only when more than one obstacle is in use. Without hideAllObs
    /// the last randomNumber in-use obstacles stay. With 5 in use, Random.Range(0, 2) gives 0 or 1,
    /// so 5 or 4 are hidden; with 2 in use Range(0, 1) gives 0, so both go. Every sliding PosX
    /// obstacle is queued too, and the PosX list is then emptied.
    /// </summary>
    void CalcHideObstacles(bool hideAllObs)
    {
        _lHideAniObstacle.Clear();

        int num = _lUsingObj.Count;
        if (num > 1)
        {
            int randomNumber = 0;
            if (!hideAllObs)
            {
                randomNumber = UnityEngine.Random.Range(0, (int)(num * 0.5f));
            }
            PlayObstacleObject obsObj;
            int i;
            for (i = 0; i < num - randomNumber; i++)
            {
                obsObj = _lUsingObj[i];
                if (_lHideAniObstacle.IndexOf(obsObj) < 0)
                {
                    obsObj.ReadyToHide();
                    _lHideAniObstacle.Add(obsObj);
                }
            }

            for (i = 0; i < _lPosXAniObstacle.Count; i++)
            {
                obsObj = _lPosXAniObstacle[i];
                if (_lHideAniObstacle.IndexOf(obsObj) < 0)
                {
                    obsObj.ReadyToHide();
                    _lHideAniObstacle.Add(obsObj);
                }
            }
            _lPosXAniObstacle.Clear();
        }
    }

    /// <summary>
    /// Runs one rearrangement in this order: hide, wait for waitingRequestShow, show, then hand
    /// control to DMPlayManager and start the playing animation. needToRearrangeForPredictMode is
    /// checked after hiding and again after showing. A predict-mode request that arrives
    /// mid-animation therefore still ends with the board hidden and refilled for predict mode.
    /// </summary>
    IEnumerator EnuChangeArrange(bool readyPredictMode)
    {
        isChangeArrangeAnimating = true;

        yield return StartCoroutine("EnumHideObs");
        while (!waitingRequestShow) // 웨이브가 끝날 때 까지 기다림
        {
            yield return null;
        }

        // 이제 show 해야하는데, 그 동안에 predict mode 로 들어가야 하는 상황이 발생하면 다시 hide 해줘야한다
        if (needToRearrangeForPredictMode)
        {
            needToRearrangeForPredictMode = false;
            readyPredictMode = true;
            CalcHideObstacles(true);
            yield return StartCoroutine("EnumHideObs");
        }

        CalcShowObstacles(readyPredictMode);
        System.GC.Collect();

        if (!readyPredictMode)
        {
            yield return new WaitForSeconds(AniChangeArrangeDuration - 3.8f - 0.1f); // 0.1초는 딜레이
        }

        yield return StartCoroutine("EnumShowObs");

        // 나오는동안 predict mode 로 처리해야하는 경우
        if (needToRearrangeForPredictMode)
        {
            needToRearrangeForPredictMode = false;
            readyPredictMode = true;
            CalcHideObstacles(true);
            yield return StartCoroutine("EnumHideObs");

            CalcShowObstacles(true);
            yield return StartCoroutine("EnumShowObs");
        }

        // The checks above may have switched readyPredictMode on, in which case the predict path
        // is taken.
        if (!readyPredictMode)
        {
            DMPlayManager.Instance.StartAppearNextFallingObj();
        }
        else
        {
            DMPlayManager.Instance.StartPredictMode();
        }

        isChangeArrangeAnimating 
            = waitingRequestShow 
            = needToRearrangeForPredictMode
            = false;

        StartCoroutine("EnumAnimatePlaying");
    }

    /// <summary>
    /// Fades the queued obstacles out over AniChangeArrangeDuration while moving them back to z =
    /// -3; at 1 second of 2, z = -1.5 and alpha = 0.6 * 0.5 = 0.3. At the end each one frees its
    /// slot, is reset, returns to its mesh type's pool and leaves _lUsingObj. An empty queue
    /// finishes at once.
    /// </summary>
    IEnumerator EnumHideObs()
    {
        float aniTime = 0f;
        float aniPercent = 0f;
        float dist = -3f;
        PlayObstacleObject obsObj = null;

        if (_lHideAniObstacle.Count > 0)
        {
            aniTime = aniPercent = 0f;
            float hidePosZ = 0f;

            while (aniTime < AniChangeArrangeDuration)
            {
                aniTime += Time.deltaTime;
                aniPercent = aniTime / AniChangeArrangeDuration;
                hidePosZ = dist * aniPercent;

                float alpha = MaxAlpha * (1.0f - aniPercent);
                for (int i = 0; i < _lHideAniObstacle.Count; i++)
                {
                    obsObj = _lHideAniObstacle[i];
                    obsObj.Hide(hidePosZ, alpha);
                }
                yield return null;
            }
            for (int i = 0; i < _lHideAniObstacle.Count; i++)
            {
                obsObj = _lHideAniObstacle[i];
                obsObj.Hide(dist, 0.0f);

                _arrObstaclePos[obsObj.obsArrange.obsIndex].isBorrowed = false;
                _lEmptyObsArrange.Add(obsObj.obsArrange);

                obsObj.Init();

                switch (obsObj.objMeshType)
                {
                    case ObstacleObjMeshType.Cube:
                        lUnusedCubeObs.Add(obsObj);
                        break;
                    case ObstacleObjMeshType.Cylinder:
                        lUnusedCylinderObs.Add(obsObj);
                        break;
                    default:
                        Debug.LogError(obsObj.name + " has weired mesh type : " + obsObj.objMeshType);
                        break;
                }

                _lUsingObj.Remove(obsObj);
            }

            _lHideAniObstacle.Clear();
        }
    }

    /// <summary>
    /// Reverses EnumHideObs: the countdown makes the percent fall from 1 to 0, so z rises from -3
    /// to 0 and alpha from 0 to 0.6. Only at the end do the obstacles join _lUsingObj and leave the
    /// unused pools. FinishAnimationToShow then snaps them to z = 0, since the last frame can take
    /// the percent below 0.
    /// </summary>
    IEnumerator EnumShowObs()
    {
        float aniTime = 0f;
        float aniPercent = 0f;
        float dist = -3f;
        PlayObstacleObject obsObj = null;

        if (_lShowAniObstacle.Count > 0)
        {
            aniPercent = 0;
            aniTime = AniChangeArrangeDuration;
            float showPosZ = 0f;

            while (aniTime > 0)
            {
                aniTime -= Time.deltaTime;
                aniPercent = aniTime / AniChangeArrangeDuration;
                showPosZ = dist * aniPercent;

                float alpha = MaxAlpha * (1.0f - aniPercent);
                for (int i = 0; i < _lShowAniObstacle.Count; i++)
                {
                    _lShowAniObstacle[i].Show(showPosZ, alpha);
                }
                yield return null;
            }

            for (int i = 0; i < _lShowAniObstacle.Count; i++)
            {
                obsObj = _lShowAniObstacle[i];
                obsObj.FinishAnimationToShow(MaxAlpha);

                _lUsingObj.Add(obsObj);

                switch (obsObj.objMeshType)
                {
                    case ObstacleObjMeshType.Cube:
                        lUnusedCubeObs.Remove(obsObj);
                        break;
                    case ObstacleObjMeshType.Cylinder:
                        lUnusedCylinderObs.Remove(obsObj);
                        break;
                    default:
                        Debug.LogError(obsObj.name + " has weired mesh type : " + obsObj.objMeshType);
                        break;
                }
            }

            _lShowAniObstacle.Clear();
        }
    }

    /// <summary>
    /// For a normal wave the target count comes from DMLevelManager. In predict mode it is 85% of
    /// MaxObsCount with five rows, e.g. (int)(17 * 0.85) = 14, or every slot otherwise. Obstacles
    /// already in use count toward the target, and the remainder is capped by the pool of the
    /// wave's mesh type. A zero or negative remainder shows nothing.
    /// </summary>
    void CalcShowObstacles(bool readyPredictMode)
    {
        _lShowAniObstacle.Clear();

        int curWaveIndex = DMPlayManager.Instance.waveIndex;
        ObstacleObjMeshType meshType = DMLevelManager.Instance.GetPlayNextObstacleObjMeshType(curWaveIndex);
        int showObsCount;
        if (!readyPredictMode)
        {
            showObsCount = DMLevelManager.Instance.GetPlayNextObstacleObjCount(curWaveIndex);
        }
        else if (maxObsRowIndex + 1 == MaxRowCount)
        {
            showObsCount = (int)(MaxObsCount * 0.85f);
        }
        else
        {
            showObsCount = MaxObsCount;
        }
        int showObsNumber = showObsCount - _lUsingObj.Count;

        // Only cylinders with the Scale animation get the bouncy material.
        PhysicMaterial physicMat = physicMatNormal;
        ObstacleObjAniType aniType = DMLevelManager.Instance.GetPlayNextObstacleObjAniType(curWaveIndex, meshType);
        switch (meshType)
        {
            case ObstacleObjMeshType.Cube:
                if (showObsNumber > lUnusedCubeObs.Count)
                {
                    showObsNumber = lUnusedCubeObs.Count;
                }
                break;

            case ObstacleObjMeshType.Cylinder:
                if (showObsNumber > lUnusedCylinderObs.Count)
                {
                    showObsNumber = lUnusedCylinderObs.Count;
                }
                if (aniType == ObstacleObjAniType.Scale)
                {
                    physicMat = physicMatBouncy;
                }
                break;

            default:
                Debug.LogError(meshType + " is weired mesh type.");
                break;
        }

        Vector3 vec3;
        int randomIndex;
        PlayObstacleArrange obsArrange;
        PlayObstacleObject obsObj = null;

        for (int i = 0; i < showObsNumber; i++)
        {
            switch (meshType)
            {
                case ObstacleObjMeshType.Cube:
                    // Obstacles are taken from the front of the pool by index and stay in it until
                    // EnumShowObs finishes.
                    obsObj = lUnusedCubeObs[i];
                    break;
                case ObstacleObjMeshType.Cylinder:
                    obsObj = lUnusedCylinderObs[i];
                    break;
                default:
                    break;
            }
            if (_lShowAniObstacle.IndexOf(obsObj) >= 0) // 중복되서 나온거면 넘어감
            {
                continue;
            }

            // The slot is drawn at random from the free list. If the row check below rejects it,
            // this pass shows nothing and the slot stays free, so predict mode can show fewer than
            // the target.
            randomIndex = UnityEngine.Random.Range(0, _lEmptyObsArrange.Count);
            obsArrange = _lEmptyObsArrange[randomIndex];
            vec3 = _arrObstaclePos[obsArrange.obsIndex].vec3Pos;

            // 다음에 나올  predict mode 준비 단계에서는 gameRow 의 앞부분까지만 빈 공간이 생길 수 있도록 한다
            if (readyPredictMode && obsArrange.row == maxObsRowIndex)
            {
                continue;
            }

            // Marking the slot borrowed and removing it from the free list together keeps later
            // draws and CheckAniTypePosX consistent.
            obsObj.obsArrange = obsArrange;
            _arrObstaclePos[obsArrange.obsIndex].isBorrowed = true;
            _lEmptyObsArrange.RemoveAt(randomIndex);

            obsObj.ReadyToShow(aniType, physicMat);
            obsObj.SetPosition(vec3);

            if (aniType == ObstacleObjAniType.PosX)
            {
                _lPosXAniObstacle.Add(obsObj);
            }

            _lShowAniObstacle.Add(obsObj);
        }

        CheckAniTypePosX();
    }

    /// <summary>
    /// Gives each sliding obstacle the x range it can move through in its row without reaching an
    /// occupied slot. The row's first slot index is obsIndex - col, and its last is that plus
    /// colCount - 1. The list is walked backwards so that removing an entry does not skip the next.
    /// An obstacle whose range collapses to one point, as when both neighbours are occupied, stops
    /// sliding.
    /// </summary>
    void CheckAniTypePosX()
    {
        PlayObstacleObject obsObj;
        PlayObstacleArrange arrange;
        int colCount;

        int aniPosXCount = _lPosXAniObstacle.Count;
        for (int i = aniPosXCount - 1; i >= 0; i--)
        {
            obsObj = _lPosXAniObstacle[i];

            arrange = obsObj.obsArrange;
            colCount = arrange.row % 2 == 0 ? MaxColCount - 1 : MaxColCount;

            if (arrange.col == 0)
            {
                obsObj.aniPosLeft = _arrObstaclePos[arrange.obsIndex].vec3Pos.x;
                obsObj.aniPosRight = GetAniTargetPosRight(arrange.obsIndex, arrange.obsIndex - arrange.col + colCount - 1);
            }
            else if (arrange.col == colCount)
            {
                obsObj.aniPosLeft = GetAniTargetPosLeft(arrange.obsIndex, arrange.obsIndex - arrange.col);
                obsObj.aniPosRight = _arrObstaclePos[arrange.obsIndex].vec3Pos.x;
            }
            else
            {
                obsObj.aniPosLeft = GetAniTargetPosLeft(arrange.obsIndex, arrange.obsIndex - arrange.col);
                obsObj.aniPosRight = GetAniTargetPosRight(arrange.obsIndex, arrange.obsIndex - arrange.col + colCount - 1);
            }

            if (obsObj.aniPosLeft == obsObj.aniPosRight)
            {
                obsObj.ChangeAniType(ObstacleObjAniType.None);
                _lPosXAniObstacle.Remove(obsObj);
            }
        }
    }

    /// <summary>
    /// Scans left from the slot down to the row's first index min. An occupied neighbour returns
    /// the slot's own x. A farther occupied slot returns (own x + x of the slot right of it +
    /// distObsHor) / 2: with slots at -4, -2, 0, 2, 4, the obstacle at 2 and -4 occupied, this is
    /// (2 + -2 + 2) / 2 = 1. A free row returns the first slot's x.
    /// </summary>
    float GetAniTargetPosLeft(int initIndex, int min)
    {
        for (int i = initIndex - 1; i >= min; i--)
        {
            if (_arrObstaclePos[i].isBorrowed)
            {
                if (i == initIndex - 1)
                {
                    return _arrObstaclePos[i + 1].vec3Pos.x;
                }
                else
                {
                    return (_arrObstaclePos[initIndex].vec3Pos.x + _arrObstaclePos[i + 1].vec3Pos.x + distObsHor) * 0.5f;
                }
            }
        }
        return _arrObstaclePos[min].vec3Pos.x;
    }

    /// <summary>
    /// Mirrors GetAniTargetPosLeft, scanning right up to max. In the same row, with the obstacle at
    /// -2 and 4 occupied, it gives (-2 + 2 - 2) / 2 = -1; a free row returns the last slot's x.
    /// </summary>
    float GetAniTargetPosRight(int initIndex, int max)
    {
        for (int i = initIndex + 1; i <= max; i++)
        {
            if (_arrObstaclePos[i].isBorrowed)
            {
                if (i == initIndex + 1)
                {
                    return _arrObstaclePos[i - 1].vec3Pos.x;
                }
                else
                {
                    return (_arrObstaclePos[initIndex].vec3Pos.x + _arrObstaclePos[i - 1].vec3Pos.x - distObsHor) * 0.5f;
                }
            }
        }
        return _arrObstaclePos[max].vec3Pos.x;
    }

    /// <summary>
    /// Called when an appearing obstacle touches a falling object. It frees the slot and moves the
    /// obstacle away. An obstacle that is not appearing is ignored.
    /// </summary>
    public void CannotAnimateShow(PlayObstacleObject obsObj)
    {
        int showAniObsIndex = _lShowAniObstacle.IndexOf(obsObj);
        if (showAniObsIndex < 0)
        {
            return;
        }

        _arrObstaclePos[obsObj.obsArrange.obsIndex].isBorrowed = false;
        _lEmptyObsArrange.Add(obsObj.obsArrange);

        // The obstacle never left its unused pool, so only the slot is returned; HideSelf moves it
        // back, and its tween calls Init when done.
        obsObj.HideSelf();

        _lShowAniObstacle.RemoveAt(showAniObsIndex);
        if (obsObj.aniType == ObstacleObjAniType.PosX)
        {
            _lPosXAniObstacle.Remove(obsObj);
        }
    }

    IEnumerator EnumAnimatePlaying()
    {
        int usingObsCount = _lUsingObj.Count;
        // The step follows each frame's deltaTime, so the animation keeps the same speed at any
        // frame rate. The count is fixed when the coroutine starts.
        float percentAdd;

        while (true)
        {
            if (!isPaused)
            {
                percentAdd = Time.deltaTime / AniPlayingCycleDuration;
                for (int i = 0; i < usingObsCount; i++)
                {
                    _lUsingObj[i].AnimatePlaying(percentAdd);
                }
            }

            yield return null;
        }
    }
}
