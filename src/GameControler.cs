/*
 * Runs one level of the carving game. LoadLevelData builds roadblocks, real and decoy boxes, two
 * secret models, a stand model and the carver from level data, groups the carve points by area and
 * sorts each area by carverIndex. Update then drives the carver through a state machine: Wait
 * turns to Carving once isCanCarver is set, Carving starts HandleOneCarver, which picks the next
 * point and sets Moving, moves on to the next area through ChangeAreaAni, or ends the level.
 * GameOver stops the loop and plays either a DOTween win sequence or the fail panel, whose
 * callback re-runs InitGame. InitGame must run, with mainPage set, and isStartGame must be true
 * before Update acts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class GameControler : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; effect spawns in this class and other code reach the controller through it.
    /// </summary>
    public static GameControler instance;
    //抽奖箱背景
    public SpriteRenderer spriteR;
    //所有路障
    public Transform tranRoadblockContent;
    //所有箱子
    public Transform tranBoxContent;
    //所有秘密
    public Transform tranSecretContent;
    //所有站立模型
    public Transform tranStandModelContent;
    //所有雕刻刀
    public Transform tranCarverContent;
    //粒子效果
    public Transform tranEffectContent;


    /// <summary>
    /// Secret model shown during play; the win sequence lifts it, spins it and then hides it.
    /// </summary>
    private Transform tranSecretNormal;
    /// <summary>
    /// Second secret model, built inactive and revealed only by the win sequence.
    /// </summary>
    private Transform tranSecretWin;
    /// <summary>
    /// False until the first InitGame finishes, so Update does nothing before then; nothing in this
    /// class sets it back to false.
    /// </summary>
    private bool isInitFinish;

    #region 雕刻刀相关

    private Carver carver;
    private BoxCollider carverCollider;
    /// <summary>
    /// Gate for leaving Wait: while it is true, Update enables the carver's collider and moves to
    /// Carving. InitGame and every area change clear it.
    /// </summary>
    public bool isCanCarver;
    /// <summary>
    /// Set to true when HandleOneCarver moves the carver into a new area.
    /// </summary>
    public bool isBreakDoubleHit;
    /// <summary>
    /// States of the carver loop in Update. None idles while a coroutine owns the carver, and
    /// TriggerRoadblock also does nothing in Update.
    /// </summary>
    public enum CarverState
    {
        None,       //无效
        Wait,       //等待
        Moving,     //移动
        Carving,    //雕刻
        TriggerRoadblock,   //触发路障
        ChangeAreaAni       //改变区域动画
    }

    [HideInInspector]
    public bool isStartGame; //是否开始游戏
    [HideInInspector]
    public bool isGameOver; //游戏是否结束
    [HideInInspector]
    public CarverState currentCarverState; //雕刻刀状态
    /// <summary>
    /// currentLevelBoxDestroyEffect is a particle prefab name under Particles/, taken from level
    /// data and spawned when decoy boxes break.
    /// </summary>
    [HideInInspector]
    public string currentLevelBoxDestroyEffect;//当前关卡箱子破碎动画
    #endregion

    //区域路障字典
    Dictionary<int, List<CarverBoxInfo>> allCarverBoxDic = new Dictionary<int, List<CarverBoxInfo>>();
    //重点
    Dictionary<string, CommonCube> allCommonCubeBox = new Dictionary<string, CommonCube>();
    //迷惑
    Dictionary<string, List<CarverBoxInfo>> allInvalidateBoxDic = new Dictionary<string, List<CarverBoxInfo>>();
    //迷惑
    Dictionary<string, List<GameObject>> allInvalidateBoxGoDic = new Dictionary<string, List<GameObject>>();
    //当前区域序号
    private int currentCarverArea = 1;

    /// <summary>
    /// Units per second passed to MoveTowards; at 60 fps one frame allows about 8.3 units, so most
    /// moves between neighbouring points end within a frame or two.
    /// </summary>
    private float carverMoveSpeed = 500f;//雕刻刀速度
    private Vector3 carverHoldUpHeight = new Vector3(0, 0, -0.4f);//雕刻刀撬起高度


    /// <summary>
    /// Last point the carver reached. GameOver snaps the carver back here, so a hit shows it at its
    /// previous box.
    /// </summary>
    private Vector3 beforePosition = new Vector3(0, 8, -1);//雕刻刀上一个位置  用于刀撞路障时显示
    /// <summary>
    /// Target of the current move. Moving ends only when the carver's position equals this, and
    /// MovePoints pins z to -1, so a target with another z would never be reached; this is why
    /// HandleOneCarver and ChangeArea force z to -1.
    /// </summary>
    private Vector3 currentEndPosition; //雕刻刀目标位置
    private Vector3 nextPostion;//雕刻刀下一个位置

    /// <summary>
    /// Prefix for level assets; level 3 is read from LevelData/Level3 through UT_Helper.GetData.
    /// </summary>
    private const string LEVEL_PART_PATH = "LevelData/Level";

    #region 雕刻刀撞路障
    //当前区域雕刻的节点序列号
    private int currentCarverIndex = 0;
    #endregion

    [HideInInspector]
    public MainPage mainPage;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Resets the carver loop to area 1, point 0, then rebuilds the level. LoadLevelData sets the
    /// state to None if the data fails to load, and to Wait otherwise. With isNew, a NewTips panel
    /// is added under the UI root and handed to mainPage when one is set.
    /// </summary>
    public void InitGame(int levelID,bool isNew)
    {
        isCanCarver = false;
        currentCarverArea = 1;
        currentCarverIndex = 0;
        isGameOver = false;
        currentCarverState = CarverState.Wait;
        beforePosition = new Vector3(0, 8, -1);
        LoadLevelData(levelID);
        if (isNew)
        {
            GameObject tipsPrefab = Resources.Load<GameObject>("Prefab/UI/NewTips");
            tipsPrefab = Instantiate(tipsPrefab, ClientApp.instance.uiRoot);
            tipsPrefab.transform.localPosition = Vector3.zero;
            tipsPrefab.transform.localRotation = Quaternion.Euler(Vector3.zero);
            tipsPrefab.transform.localScale = Vector3.one;
            if(mainPage!=null)
                mainPage.newTipsPanel = tipsPrefab.GetComponent<NewTips>();
        }
        // Set only after loading so Update never runs against a half-built level; it stays true
        // across later reloads.
        isInitFinish = true;
    }

    /// <summary>
    /// Each frame advances the carver state machine. Carving and ChangeAreaAni switch to None
    /// before starting their coroutine, so the coroutine starts once rather than every frame, and
    /// the coroutine then sets the next state itself.
    /// </summary>
    private void Update()
    {
        if (!isInitFinish)
            return;
        if (isGameOver)
            return;
        if (!isStartGame)
            return;       
        switch (currentCarverState)
        {
            case CarverState.None:
                break;
            case CarverState.Wait:
                if (isCanCarver)
                {
                    carverCollider.enabled = true;
                    currentCarverState = CarverState.Carving;
                }
                break;
            // Unity's Vector3 equality is approximate, so the move ends when the carver is within
            // a tiny distance of the target; the carver then waits and its model pose is chosen
            // for where it stopped.
            case CarverState.Moving:
                if (carver.transform.localPosition != currentEndPosition)
                {
                    MovePoints();
                }
                else
                {
                    currentCarverState = CarverState.Wait;
                    RotateCarver();
                }
                break;
            case CarverState.Carving:
                currentCarverState = CarverState.None;
                StartCoroutine(HandleOneCarver());
                break;
            case CarverState.TriggerRoadblock:
                break;
            case CarverState.ChangeAreaAni:
                currentCarverState = CarverState.None;
                StartCoroutine(ChangeArea());
                break;

        }
    }


    /// <summary>
    /// 开始移动节点
    /// </summary>
    private void MovePoints()
    {
        // Steps at most carverMoveSpeed * deltaTime toward the target and pins z to -1, moving
        // through the Rigidbody rather than setting the transform directly.
        Vector3 nextPoint = Vector3.MoveTowards(carver.transform.localPosition, currentEndPosition, carverMoveSpeed * Time.deltaTime);
        nextPoint = new Vector3(nextPoint.x, nextPoint.y, -1);
        carver.GetComponent<Rigidbody>().MovePosition(nextPoint);
    }

    /// <summary>
    /// 当一个节点雕刻完成
    /// </summary>
    private IEnumerator HandleOneCarver()
    {       
        // Plays the knock animation and waits 0.04 s before deciding what comes next.
        carver.PlayKnockAni();
        yield return new WaitForSeconds(0.04f);

        //最后一个雕刻点跳次区域
        if (currentCarverIndex >= allCarverBoxDic[currentCarverArea].Count - 1)
        {
            // At the area's last point: if the next area number exists, switch to it at index 0
            // and hand over to ChangeAreaAni with carving disabled; otherwise the level is won.
            // Areas are only visited by consecutive numbers, so with areas 1, 2 and 4 the level
            // ends after area 2.
            if (allCarverBoxDic.ContainsKey(currentCarverArea + 1))
            {
                currentCarverArea++;
                currentCarverIndex = 0;
                currentCarverState = CarverState.ChangeAreaAni;
                isBreakDoubleHit = true;
                isCanCarver = false;
                yield break;
            }
            else
            {
                Debug.Log("通过关卡");
                GameOver(true);
                yield break;
            }
        }

        // Otherwise advance one point: the reached point becomes beforePosition and the next
        // sorted point becomes the target.
        currentCarverIndex++;
        beforePosition = currentEndPosition;
        currentEndPosition = UT_Helper.ParseStringToVector3(allCarverBoxDic[currentCarverArea][currentCarverIndex].position);
        currentEndPosition = new Vector3(currentEndPosition.x, currentEndPosition.y, -1);
        // The collider stays off for the whole move; Update turns it back on only when Wait sees
        // isCanCarver.
        carverCollider.enabled = false;
        currentCarverState = CarverState.Moving;


    }

    /// <summary>
    /// 改变雕刻区域
    /// </summary>
    private IEnumerator ChangeArea()
    {
        // currentCarverIndex is already 0 here, so the target is the first point of the new area,
        // and the carver is jumped there with MovePosition instead of walking.
        beforePosition = currentEndPosition;
        currentEndPosition = UT_Helper.ParseStringToVector3(allCarverBoxDic[currentCarverArea][currentCarverIndex].position);
        currentEndPosition = new Vector3(currentEndPosition.x, currentEndPosition.y, -1);
        carverCollider.enabled = false;
        carver.GetComponent<Rigidbody>().MovePosition(currentEndPosition);
        //播放过度动画
        carver.PlayChangeAreaAni();
        ShowCurrentAreaTip();
        // After the 0.5 s transition Moving resumes, which finishes the jump if needed and then
        // returns to Wait with the right pose.
        yield return new WaitForSeconds(0.5f);
        currentCarverState = CarverState.Moving;

    }

    /// <summary>
    /// 显示当前区域提示: each box from the area's second point on pulses its highlight, turned the way
    /// the carver comes to it, the first wait growing along the path.
    /// </summary>
    void ShowCurrentAreaTip()
    {
        // The key areaIndex+"+"+carverIndex matches the one LoadLevelData used for
        // allCommonCubeBox. Point 0 gets no tip; for points (0,0), (2,0), (2,-3) the second box
        // shows Right and the third shows Bottom.
        List<CarverBoxInfo> areaBoxList = allCarverBoxDic[currentCarverArea];
        for (int i = 1; i < areaBoxList.Count; i++)
        {
            CommonCube.TipIconDir iconDir = GetTipIconDirByToPoint(UT_Helper.ParseStringToVector3(areaBoxList[i - 1].position), UT_Helper.ParseStringToVector3(areaBoxList[i].position));
            allCommonCubeBox[currentCarverArea + "+" + areaBoxList[i].carverIndex].SetHightLightInfo(i * CommonCube.HIGHTLIGHT_ENTER_TIME, 5, iconDir);
        }
    }

    /// <summary>
    /// 根据两个位置判断提示箭头朝向
    /// </summary>
    /// <param name="basePoint"></param>
    /// <param name="nextPoint"></param>
    /// <returns></returns>
    private CommonCube.TipIconDir GetTipIconDirByToPoint(Vector3 basePoint, Vector3 nextPoint)
    {
        // A change in x wins over a change in y, so a diagonal step from (0,0) to (1,1) gives
        // Right; equal points fall through to Left.
        if (nextPoint.x > basePoint.x)
            return CommonCube.TipIconDir.Right;
        else if (nextPoint.x < basePoint.x)
            return CommonCube.TipIconDir.Left;
        else if (nextPoint.y > basePoint.y)
            return CommonCube.TipIconDir.Top;
        else if (nextPoint.y < basePoint.y)
            return CommonCube.TipIconDir.Bottom;

        return CommonCube.TipIconDir.Left;
    }
    /// <summary>
    /// 当雕刻刀转向时触发  （当开启木箱 上下左右）
    /// </summary>
    private void RotateCarver()
    {
        // Picks the model pose from the carver's local y alone: y at or above -3.5 uses the first
        // pose, lower y uses the second. It runs after spawning and on arrival at each point.
        if (carver.transform.localPosition.y >= -3.5)
        {
            carver.carverModel.localPosition = new Vector3(1.3f, 2.22f, -2.74f);
            carver.carverModel.localRotation = Quaternion.Euler(new Vector3(-47, 131.8f, 3.745f));

        }
        else
        {
            carver.carverModel.localPosition = new Vector3(0.47f, 2.14f, -3f);
            carver.carverModel.localRotation = Quaternion.Euler(new Vector3(-48, 180, -83.23f));
        }
    }

    #region 迷惑
    /// <summary>
    /// 破坏掉迷惑盒子
    /// </summary>
    /// <param name="key"></param>
    public void CheckAndDestroyInvalidateAreaBox(string key)
    {
        // Keys are area+"+"+carverIndex strings such as "2+3". An unknown or already used key is
        // ignored, so each decoy group breaks at most once.
        if (!allInvalidateBoxGoDic.ContainsKey(key))
            return;
        GameObject boomEffect;
        for (int i = 0; i < allInvalidateBoxGoDic[key].Count; i++)
        {
            // For each decoy box, spawn the level's break effect at its position at double scale,
            // play the knock sound and destroy the box.
            boomEffect = Resources.Load<GameObject>("Particles/" + currentLevelBoxDestroyEffect);
            boomEffect = Instantiate(boomEffect, instance.tranEffectContent);
            boomEffect.transform.localPosition = allInvalidateBoxGoDic[key][i].transform.localPosition;
            boomEffect.transform.localScale = Vector3.one * 2;
            boomEffect.AddComponent<EffectDestroyByTime>().AutoDestroyEffect();
            Common.PlaySoundEffect("Common:knock");
            Destroy(allInvalidateBoxGoDic[key][i]);
        }
        // Removing the key turns later calls with it into no-ops.
        allInvalidateBoxGoDic[key].Clear();
        allInvalidateBoxGoDic.Remove(key);
    }
    #endregion
    /// <summary>
    /// 游戏结束
    /// </summary>
    /// <param name="isWin"></param>
    public void GameOver(bool isWin)
    {
        // Stops the loop first so Update does nothing more, snaps the carver back to the last
        // reached point and stops every roadblock's animation.
        isGameOver = true;
        currentCarverState = CarverState.None;
        carver.transform.localPosition = beforePosition;
        for (int i = 0; i < tranRoadblockContent.childCount; i++)
        {
            CommonRoadblock commonRoadblock = tranRoadblockContent.GetChild(i).GetComponent<CommonRoadblock>();
            if (commonRoadblock == null)
                continue;
            commonRoadblock.KillAni(false);
        }
        if (isWin)
        {

            // Win: advance the level id, play the carver's exit animation, destroy the carver
            // after 1 s, clear the roadblocks at once and hide both panels.
            ClientApp.instance.CurrentLevelID ++;
            carver.PlayChangeAreaAni();
            Destroy(carver.gameObject, 1);
            while (tranRoadblockContent.childCount > 0)
            {
                DestroyImmediate(tranRoadblockContent.GetChild(0).gameObject);
            }
            mainPage.ShowFirstPanel(false);
            mainPage.ShowGamePanel(false);

            // The rotation is saved before any spin so it can be restored afterwards. The chain
            // lifts the normal secret, spins it, swaps to the win secret, spins that, restores its
            // rotation, drops it to y 0 and then shows the win panel.
            Vector3 lastRotation = tranSecretWin.localRotation.eulerAngles;

            tranSecretNormal.DOLocalMoveY(2, 0.35f).SetEase(Ease.InOutBack).OnComplete(() =>
            {
                // The win secret is placed at the lifted height of 2 before it is shown, so the
                // swap happens in place.
                tranSecretWin.localPosition = new Vector3(tranSecretWin.localPosition.x, 2,  tranSecretWin.localPosition.z);
                // SetLoops(3) restarts the turn from 0 to 180 degrees three times.
                tranSecretNormal.DOLocalRotate(new Vector3(0, 180, 0), 0.3f).SetEase(Ease.Linear).SetLoops(3).OnComplete(() => {
                    UT_Helper.SetActive(tranSecretNormal.gameObject, false);
                    UT_Helper.SetActive(tranSecretWin.gameObject, true);
                    tranSecretWin.DOLocalRotate(new Vector3(0, 180, 0), 0.3f).SetEase(Ease.Linear).SetLoops(3).OnComplete(() =>
                    {
                        tranSecretWin.localRotation = Quaternion.Euler(lastRotation);
                        tranSecretWin.DOLocalMoveY(0,0.5f).SetDelay(0.5f).OnComplete(() =>
                        {
                            GameObject showGamePanel = Resources.Load<GameObject>("Prefab/UI/GameOverWin");
                            showGamePanel = Instantiate(showGamePanel, ClientApp.instance.uiRoot);
                            showGamePanel.transform.localPosition = Vector3.zero;
                            showGamePanel.transform.localRotation = Quaternion.Euler(Vector3.zero);
                            showGamePanel.transform.localScale = Vector3.one;

                            // The win secret then bobs between its current height and 1.5 without
                            // end, and a sweep material is put first in its material array, ahead
                            // of its own material, with _wanchengdu tweened from -5 to 5 over 1.8
                            // s.
                            tranSecretWin.DOLocalMoveY(1.5f, 1.8f).SetLoops(-1, LoopType.Yoyo);
                            var material = tranSecretWin.GetComponent<Renderer>().material;
                            //材质球特效
                            var rendererN = tranSecretWin.GetComponent<Renderer>();
                            var mats = rendererN.materials;
                            mats = new Material[2];
                            var materialParticles = Resources.Load<Material>("Materials/HCG54saoguang");
                            mats[0] = materialParticles;
                            mats[1] = material;
                            rendererN.materials = mats;
                            DOTween.To((P) => { materialParticles.SetFloat("_wanchengdu",P); },-5,5,1.8f);
                        });
                    });
                    // Confetti starts at the moment of the swap, below the models, and is given an
                    // EffectDestroyByTime component.
                    GameObject boomEffect = Resources.Load<GameObject>("Prefab/Particles/lahua/Confetti_02");
                    boomEffect = Instantiate(boomEffect, instance.tranEffectContent);
                    boomEffect.transform.localPosition = new Vector3(0,-16,0);
                    boomEffect.transform.localRotation = Quaternion.Euler(new Vector3(-90,0,0));
                    boomEffect.transform.localScale = new Vector3(10, 10, 10);
                    boomEffect.AddComponent<EffectDestroyByTime>().AutoDestroyEffect();
                });
            });


            
        }
        else
        {
            // Loss: the level id is kept, so the retry reloads the same level.
            StartCoroutine(ShowGameOverEffect(0.5f));
        }

    }

    /// <summary>
    /// Plays the roadblock-hit animation, waits, then opens GameOverFail. Its callback calls
    /// InitGame with isNew false, so the new-player tips are not shown again.
    /// </summary>
    private IEnumerator ShowGameOverEffect(float waitTime)
    {
        carver.PlayTriggerRoadblockAni();
        yield return new WaitForSeconds(waitTime);
        GameObject showGamePanel = Resources.Load<GameObject>("Prefab/UI/GameOverFail");
        showGamePanel = Instantiate(showGamePanel, ClientApp.instance.uiRoot);
        showGamePanel.transform.localPosition = Vector3.zero;
        showGamePanel.transform.localRotation = Quaternion.Euler(Vector3.zero);
        showGamePanel.transform.localScale = Vector3.one;
        GameOverFail gameOverFail = showGamePanel.GetComponent<GameOverFail>();
        gameOverFail.ShowPanel(
        () =>
            {
                instance.InitGame(ClientApp.instance.CurrentLevelID, false);
            }
        );
    }

    /// <summary>
    /// 加载关卡数据
    /// </summary>
    /// <param name="levelID">关卡ID</param>
    public void LoadLevelData(int levelID)
    {
        // On a null load, the state is set to None and nothing in the scene is rebuilt, so the
        // previous level's objects stay.
        LevelDataInfo levelDataInfo = UT_Helper.GetData(LEVEL_PART_PATH + levelID);
        if (levelDataInfo == null)
        {
            Debug.Log("关卡数据加载失败");
            currentCarverState = CarverState.None;
            return;
        }

        //删除本关卡的雕刻效果
        while (tranEffectContent.childCount > 0)
        {
            // DestroyImmediate is needed in these loops: Destroy is deferred to the end of the
            // frame, so childCount would never fall and the loop would not end.
            DestroyImmediate(tranEffectContent.GetChild(0).gameObject);
        }
        // The label shows ClientApp's CurrentLevelID rather than levelID, so the two must agree.
        spriteR.sprite = UGUIAtlas.GetSprite(UGUIAtlas.AtlasType.Game, levelDataInfo.mainBgName);
        mainPage.SetLevelText("关卡 " + ClientApp.instance.CurrentLevelID);
        mainPage.ShowFirstPanel(false);
        mainPage.ShowGamePanel(true);
        currentLevelBoxDestroyEffect = levelDataInfo.boxDestroyEffect;

        #region 加载路障
        while (tranRoadblockContent.childCount > 0)
        {
            DestroyImmediate(tranRoadblockContent.GetChild(0).gameObject);
        }
        // Each roadblock prefab is loaded by blockName, named after it and given its transform,
        // type, speed, wait time, move points and changePosDiff from the parsed strings.
        for (int i = 0; i < levelDataInfo.allRoadblockList.Count; i++)
        {
            GameObject goPrefab = Resources.Load<GameObject>("Prefab/Roadblock/" + levelDataInfo.allRoadblockList[i].blockName);
            goPrefab = Instantiate(goPrefab, tranRoadblockContent);
            goPrefab.name = levelDataInfo.allRoadblockList[i].blockName;
            goPrefab.transform.localPosition = UT_Helper.ParseStringToVector3(levelDataInfo.allRoadblockList[i].position);
            goPrefab.transform.localRotation = Quaternion.Euler(UT_Helper.ParseStringToVector3(levelDataInfo.allRoadblockList[i].rotation));
            goPrefab.transform.localScale = UT_Helper.ParseStringToVector3(levelDataInfo.allRoadblockList[i].scale);

            CommonRoadblock comroadblock = goPrefab.GetComponent<CommonRoadblock>();
            comroadblock.blockType = (RoadblockType)levelDataInfo.allRoadblockList[i].blockType;
            comroadblock.speed = levelDataInfo.allRoadblockList[i].speed;
            comroadblock.waitTime = levelDataInfo.allRoadblockList[i].waitTime;
            comroadblock.movePoint = new Vector3[levelDataInfo.allRoadblockList[i].movePosition.Length];
            for (int j = 0; j < comroadblock.movePoint.Length; j++)
            {
                comroadblock.movePoint[j] = UT_Helper.ParseStringToVector3(levelDataInfo.allRoadblockList[i].movePosition[j]);
            }
            comroadblock.changePosDiff = levelDataInfo.allRoadblockList[i].changePosDiff;

        }
        #endregion
        #region 加载雕刻箱子信息

        //清除之前的数据
        allInvalidateBoxDic.Clear();
        allCarverBoxDic.Clear();
        // Decoy boxes are grouped under an "area+carverIndex" string, and one key may hold several
        // boxes; real carve points are grouped by area number in file order.
        for (int i = 0; i < levelDataInfo.allBoxInfoList.Count; i++)
        {
            CarverBoxInfo boxInfo = levelDataInfo.allBoxInfoList[i];
            //迷惑
            if (boxInfo.isInvalidateArea)
            {
                string invalidateAreaKey = boxInfo.areaIndex.ToString() + "+" + boxInfo.carverIndex.ToString();
                //已经存放当前区域
                if (allInvalidateBoxDic.ContainsKey(invalidateAreaKey))
                {
                    allInvalidateBoxDic[invalidateAreaKey].Add(boxInfo);
                }
                else
                {
                    List<CarverBoxInfo> temp = new List<CarverBoxInfo>();
                    temp.Add(boxInfo);
                    allInvalidateBoxDic.Add(invalidateAreaKey, temp);
                }
            }
            else
            {
                //已经存放当前区域
                if (allCarverBoxDic.ContainsKey(boxInfo.areaIndex))
                {
                    allCarverBoxDic[boxInfo.areaIndex].Add(boxInfo);
                }
                else
                {
                    List<CarverBoxInfo> temp = new List<CarverBoxInfo>();
                    temp.Add(boxInfo);
                    allCarverBoxDic.Add(boxInfo.areaIndex, temp);
                }
            }
        }


        //对每个区域点 从小到大排序
        foreach (KeyValuePair<int, List<CarverBoxInfo>> item in allCarverBoxDic)
        {
            // Sorting each area by carverIndex makes list position equal visit order, which
            // HandleOneCarver and ShowCurrentAreaTip rely on.
            QuickSort(item.Value, 0, item.Value.Count - 1);
        }

        #endregion

        #region 加载箱子信息
        // Real boxes are built only for areas 1, 2, 3 and so on in a row, stopping at the first
        // missing number. Each is registered under "area+carverIndex", and a repeated key makes
        // Dictionary.Add throw.
        while (tranBoxContent.childCount > 0)
        {
            DestroyImmediate(tranBoxContent.GetChild(0).gameObject);
        }
        allCommonCubeBox.Clear();
        //从第二个区域开始生成
        for (int i = 1; allCarverBoxDic.ContainsKey(i); i++)
        {
            for (int j = 0; j < allCarverBoxDic[i].Count; j++)
            {
                CarverBoxInfo boxInfo = allCarverBoxDic[i][j];
                GameObject goPrefab = Resources.Load<GameObject>("Ting/Prefab/Box001");
                goPrefab = Instantiate(goPrefab, tranBoxContent);
                goPrefab.name = boxInfo.boxName;
                goPrefab.transform.localPosition = UT_Helper.ParseStringToVector3(boxInfo.position);
                CommonCube commonCube = goPrefab.GetComponent<CommonCube>();
                commonCube.areaIndex = boxInfo.areaIndex;
                commonCube.carverIndex = boxInfo.carverIndex;
                commonCube.carverType = (CarverDirType)boxInfo.carverDir;
                commonCube.isCanCarver = boxInfo.isCanCarver;
                commonCube.isInvalidateArea = boxInfo.isInvalidateArea;
                
                Material boxMat = Resources.Load<Material>("Ting/Materials/Background/" + boxInfo.materialName);
                goPrefab.GetComponent<MeshRenderer>().material = boxMat;
                allCommonCubeBox.Add(boxInfo.areaIndex + "+" + boxInfo.carverIndex, commonCube);
            }
        }

        //生成迷惑盒子
        allInvalidateBoxGoDic.Clear();
        // Decoy boxes get the same setup but are also kept by key in allInvalidateBoxGoDic, so
        // CheckAndDestroyInvalidateAreaBox can remove a whole group together.
        foreach (KeyValuePair<string, List<CarverBoxInfo>> item in allInvalidateBoxDic)
        {
            for (int i = 0; i < item.Value.Count; i++)
            {
                CarverBoxInfo boxInfo = item.Value[i];
                GameObject goPrefab = Resources.Load<GameObject>("Ting/Prefab/Box001");
                goPrefab = Instantiate(goPrefab, tranBoxContent);
                goPrefab.name = boxInfo.boxName;
                goPrefab.transform.localPosition = UT_Helper.ParseStringToVector3(boxInfo.position);
                CommonCube commonCube = goPrefab.GetComponent<CommonCube>();
                commonCube.areaIndex = boxInfo.areaIndex;
                commonCube.carverIndex = boxInfo.carverIndex;
                commonCube.carverType = (CarverDirType)boxInfo.carverDir;
                commonCube.isCanCarver = boxInfo.isCanCarver;
                commonCube.isInvalidateArea = boxInfo.isInvalidateArea;

                
                Material boxMat = Resources.Load<Material>("Ting/Materials/Background/" + boxInfo.materialName);
                goPrefab.GetComponent<MeshRenderer>().material = boxMat;

                //处理迷惑区域
                //放着以后做动画削除
                if (allInvalidateBoxGoDic.ContainsKey(item.Key))
                {
                    allInvalidateBoxGoDic[item.Key].Add(goPrefab);
                }
                else
                {
                    List<GameObject> temp = new List<GameObject>();
                    temp.Add(goPrefab);
                    allInvalidateBoxGoDic.Add(item.Key, temp);
                }
            }
        }
        #endregion

        #region 加载秘密
        while (tranSecretContent.childCount > 0)
        {
            DestroyImmediate(tranSecretContent.GetChild(0).gameObject);
        }


        // The parent rotation is reset first. secretInfo01 becomes the visible tranSecretNormal
        // and secretInfo02 the hidden tranSecretWin, both loaded from secretFolderName.
        tranSecretContent.localRotation = Quaternion.identity;
        GameObject secretGoPrefab = Resources.Load<GameObject>("Ting/Prefab/" + levelDataInfo.secretFolderName + "/" + levelDataInfo.secretInfo01.secretName);
        secretGoPrefab = Instantiate(secretGoPrefab, tranSecretContent);
        secretGoPrefab.name = levelDataInfo.secretInfo01.secretName;
        secretGoPrefab.transform.localPosition = UT_Helper.ParseStringToVector3(levelDataInfo.secretInfo01.position);
        secretGoPrefab.transform.localRotation = Quaternion.Euler(UT_Helper.ParseStringToVector3(levelDataInfo.secretInfo01.rotation));
        secretGoPrefab.transform.localScale = UT_Helper.ParseStringToVector3(levelDataInfo.secretInfo01.scale);

        Material secretM = Resources.Load<Material>("Ting/Materials/" + levelDataInfo.secretFolderName + "/" + levelDataInfo.secretInfo01.materialName);
        secretGoPrefab.GetComponent<MeshRenderer>().material = secretM;
        tranSecretNormal = secretGoPrefab.transform;
        GameObject secretGoPrefab02 = Resources.Load<GameObject>("Ting/Prefab/" + levelDataInfo.secretFolderName + "/" + levelDataInfo.secretInfo02.secretName);
        secretGoPrefab02 = Instantiate(secretGoPrefab02, tranSecretContent);
        secretGoPrefab02.name = levelDataInfo.secretInfo02.secretName;
        secretGoPrefab02.transform.localPosition = UT_Helper.ParseStringToVector3(levelDataInfo.secretInfo02.position);
        secretGoPrefab02.transform.localRotation = Quaternion.Euler(UT_Helper.ParseStringToVector3(levelDataInfo.secretInfo02.rotation));
        secretGoPrefab02.transform.localScale = UT_Helper.ParseStringToVector3(levelDataInfo.secretInfo02.scale);

        Material secretM02 = Resources.Load<Material>("Ting/Materials/" + levelDataInfo.secretFolderName + "/" + levelDataInfo.secretInfo02.materialName);
        secretGoPrefab02.GetComponent<MeshRenderer>().material = secretM02;
        tranSecretWin = secretGoPrefab02.transform;
        UT_Helper.SetActive(secretGoPrefab02, false);
        #endregion
        #region 加载站立模型
        while (tranStandModelContent.childCount > 0)
        {
            DestroyImmediate(tranStandModelContent.GetChild(0).gameObject);
        }
        GameObject standModelGoPrefab = Resources.Load<GameObject>("Ting/Prefab/" + levelDataInfo.standModelInfo.standModelName);
        standModelGoPrefab = Instantiate(standModelGoPrefab, tranStandModelContent);
        standModelGoPrefab.name = levelDataInfo.standModelInfo.standModelName;
        standModelGoPrefab.transform.localPosition = UT_Helper.ParseStringToVector3(levelDataInfo.standModelInfo.position);
        standModelGoPrefab.transform.localScale = UT_Helper.ParseStringToVector3(levelDataInfo.standModelInfo.scale);
        standModelGoPrefab.transform.localRotation = Quaternion.Euler(UT_Helper.ParseStringToVector3(levelDataInfo.standModelInfo.rotation));

        Material standModelM = Resources.Load<Material>("Ting/Materials/" + levelDataInfo.standModelInfo.materialName);
        standModelGoPrefab.GetComponent<MeshRenderer>().material = standModelM;

        #endregion

        #region 加载雕刻刀
        // A new carver spawns at point currentCarverIndex of area currentCarverArea, which are 1
        // and 0 after InitGame. A level with no non-decoy box in area 1 makes this lookup throw.
        while (tranCarverContent.childCount > 0)
        {
            DestroyImmediate(tranCarverContent.GetChild(0).gameObject);
        }
        GameObject carverGoPrefab = Resources.Load<GameObject>("Prefab/Carver");
        carverGoPrefab = Instantiate(carverGoPrefab, tranCarverContent);
        carverGoPrefab.transform.localPosition = UT_Helper.ParseStringToVector3(allCarverBoxDic[currentCarverArea][currentCarverIndex].position);
        // The spawn point is the first point reached, so the first carve keeps it as beforePosition.
        currentEndPosition = carverGoPrefab.transform.localPosition;
        carver = carverGoPrefab.GetComponent<Carver>();
        carverCollider = carverGoPrefab.GetComponent<BoxCollider>();
        // The collider starts off and the carver starts in Wait; the first area's tips show right
        // away.
        carverCollider.enabled = false;
        currentCarverState = CarverState.Wait;
        RotateCarver();
        ShowCurrentAreaTip();

        #endregion
    }

    #region 快速排序
    /// <summary>
    /// Sorts list[left..right] by carverIndex in place, recursing on both sides of the index
    /// Division returns.
    /// </summary>
    private void QuickSort(List<CarverBoxInfo> list, int left, int right)
    {
        if (left < right)
        {
            int dp = Division(list, left, right);
            QuickSort(list, dp + 1, right);
            QuickSort(list, left, dp - 1);
        }
    }

    /// <summary>
    /// The pivot starts at left and moves right past smaller items, while larger or equal items are
    /// swapped to the shrinking right end. Equal keys end up after the pivot. For [3,1,4,2] the
    /// list becomes [1,3,4,2], then [1,3,2,4], then [1,2,3,4], and Division returns 2.
    /// </summary>
    private int Division(List<CarverBoxInfo> list, int left, int right)
    {
        while (left < right)
        {
            CarverBoxInfo temp = list[left];
            if (temp.carverIndex > list[left + 1].carverIndex)
            {
                list[left] = list[left + 1];
                list[left + 1] = temp;
                left++;
            }
            else
            {
                CarverBoxInfo temp2 = list[right];
                list[right] = list[left + 1];
                list[left + 1] = temp2;
                right--;
            }
        }

        return left;
    }
    #endregion
}
