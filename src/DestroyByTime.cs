/*
 * Destroys its object waitTime seconds after Start, so SetWaitTime only counts when called before
 * Start runs.
 */
using UnityEngine;

public class DestroyByTime : MonoBehaviour
{
    private float waitTime = 2;//销毁等待时间

    private void Start()
    {
        Destroy(gameObject, waitTime);
    }

    /// <summary>
    /// 设置等待时间
    /// </summary>
    public void SetWaitTime(float time)
    {
        waitTime = time;
    }
}
