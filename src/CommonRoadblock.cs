/*
 * Animates an obstacle in one of five patterns, picked by blockType when the object starts, each
 * built from DOTween tweens stepped in FixedUpdate. The back-and-forth patterns chain two tweens,
 * with each leg's OnComplete starting the next. The circle and multi-point patterns use a single
 * endlessly looping tween. Every new leg is stored in currentTweeer, so PauseAni, PlayAni and
 * KillAni act on whichever leg is running.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 常规障碍物
/// </summary>
public class CommonRoadblock : MonoBehaviour
{
    public RoadblockType blockType;//障碍物类型
    /// <summary>
    /// This is used as the tween duration in seconds for each leg, not as a distance per second.
    /// </summary>
    public float speed;//障碍物运动速度
    public float waitTime = 0;//障碍物运动等待时间
    public Vector3[] movePoint;//障碍物多点路径
    public float changePosDiff = 0;//障碍物位移/旋转位移大小（正负值）
    private Tweener currentTweeer;//障碍物动画引用
    private float startPos;//障碍物反复位置-初始值
    private float endPos;//障碍物反复位置-重置值
    private bool isPause;//障碍物移动动作是否暂停
    private float startTime;
    private bool isFirstMove = true;//第一次移动、旋转标识
    private float containTime = 3;//障碍物提示时间

    private void Start()
    {
        // startTime is recorded here but never read.
        startTime = Time.realtimeSinceStartup;
        switch (blockType)
        {
            case RoadblockType.LeftToRight:
                isFirstMove = true;
                // For example, x = 2 and changePosDiff = 1 give startPos 1 and endPos 3, so the
                // block jumps to 1 and then sweeps between 1 and 3.
                startPos = transform.localPosition.x - changePosDiff;
                endPos = transform.localPosition.x + changePosDiff;
                transform.localPosition = new Vector3(startPos, transform.localPosition.y, transform.localPosition.z);
                LeftAndRightMove();
                break;
            case RoadblockType.TopToBottom:
                isFirstMove = true;
                // Vertical motion starts at the upper end and moves down first.
                startPos = transform.localPosition.y + changePosDiff;
                endPos = transform.localPosition.y - changePosDiff;
                transform.localPosition = new Vector3(transform.localPosition.x, startPos, transform.localPosition.z);
                TopAndBottomMove();
                break;
            case RoadblockType.FixedPointCircle:
                FixedPointCircle();
                break;
            case RoadblockType.MultiPointMove:
                MultiPointMove();
                break;
            case RoadblockType.FixedPointSwing:
                isFirstMove = true;
                // The same range idea is applied to the z angle, so z = 30 with a diff of 20
                // swings between 10 and 50 degrees.
                startPos = transform.localRotation.eulerAngles.z - changePosDiff;
                endPos = transform.localRotation.eulerAngles.z + changePosDiff;
                transform.localRotation = Quaternion.Euler(new Vector3(0, 0, startPos));
                FixedPointSwing();
                break;
        }
    }

    /// <summary>
    /// 障碍物从左至右循环移动
    /// </summary>
    private void LeftAndRightMove()
    {
        // Only the very first leg skips waitTime, so the obstacle moves as soon as it starts.
        // After that each leg pauses for waitTime first, which makes a full cycle take 2 × (speed
        // + waitTime).
        currentTweeer = transform.DOLocalMoveX(endPos, speed).SetDelay(isFirstMove? 0 : waitTime).SetEase(Ease.Linear).SetUpdate(UpdateType.Fixed).OnComplete(() =>
        {
            isFirstMove = false;
            currentTweeer = transform.DOLocalMoveX(startPos, speed).SetDelay(waitTime).SetEase(Ease.Linear).SetUpdate(UpdateType.Fixed).OnComplete(LeftAndRightMove);
        });
    }

    /// <summary>
    /// 障碍物从上至下循环移动
    /// </summary>
    private void TopAndBottomMove()
    {
        currentTweeer = transform.DOLocalMoveY(endPos, speed).SetDelay(isFirstMove? 0 : waitTime).SetEase(Ease.Linear).SetUpdate(UpdateType.Fixed).OnComplete(() =>
        {
            isFirstMove = false;
            currentTweeer = transform.DOLocalMoveY(startPos, speed).SetDelay(waitTime).SetEase(Ease.Linear).SetUpdate(UpdateType.Fixed).OnComplete(TopAndBottomMove);
        });
    }

    /// <summary>
    /// 障碍物固定点循环旋转
    /// </summary>
    private void FixedPointCircle()
    {
        // Each loop restarts from the starting rotation and turns toward z = 180 over speed
        // seconds.
        currentTweeer = transform.DORotate(new Vector3(0, 0, 180), speed, RotateMode.Fast).SetEase(Ease.Linear).SetUpdate(UpdateType.Fixed).SetLoops(-1);
    }

    /// <summary>
    /// 障碍物沿多点路径循环移动
    /// </summary>
    private void MultiPointMove()
    {
        // A path needs at least two points, or no tween is created and the obstacle stays still.
        if (movePoint==null || movePoint.Length < 2)
        {
            return;
        }
        // Runs the whole path in speed × 2 seconds and then repeats from the first point.
        currentTweeer = transform.DOLocalPath(movePoint, speed * 2, PathType.Linear, PathMode.Full3D,10).SetEase(Ease.Linear).SetUpdate(UpdateType.Fixed).SetLoops(-1);
    }

    /// <summary>
    /// 障碍物固定点摆动
    /// </summary>
    private void FixedPointSwing()
    {
        currentTweeer = transform.DORotate(new Vector3(0, 0, endPos), speed, RotateMode.Fast).SetDelay(isFirstMove? 0 : waitTime).SetEase(Ease.OutCirc).SetUpdate(UpdateType.Fixed).OnComplete(() =>
        {
            isFirstMove = false;
            currentTweeer = transform.DORotate(new Vector3(0, 0, startPos), speed, RotateMode.Fast).SetDelay(waitTime).SetEase(Ease.OutCirc).SetUpdate(UpdateType.Fixed).OnComplete(FixedPointSwing);
        });
    }

    /// <summary>
    /// 暂停障碍物动作
    /// </summary>
    public void PauseAni()
    {
        currentTweeer.Pause();
    }

    /// <summary>
    /// 播放障碍物动作
    /// </summary>
    public void PlayAni()
    {
        currentTweeer.Play();
    }

    /// <summary>
    /// 停止障碍物动作
    /// </summary>
    public void KillAni(bool complete)
    {
        // The completion callback is removed first so that killing with complete set to true does
        // not start the next leg of a back-and-forth chain.
        currentTweeer.OnComplete(null).Kill(complete);
    }

    private void Update()
    {

    }
}
