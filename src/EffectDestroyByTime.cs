/*
 * Destroys its object once its longest child particle system should be finished.
 */
using UnityEngine;

public class EffectDestroyByTime : MonoBehaviour
{
    private float effectPlayTime = 0;//粒子实际播放时间

    /// <summary>
    /// 粒子自动销毁
    /// </summary>
    public void AutoDestroyEffect()
    {
        ParticleSystem[] currentGameObjectEffect = GetComponentsInChildren<ParticleSystem>();
        if (currentGameObjectEffect == null || currentGameObjectEffect.Length <= 0)
        {
            return;
        }
        for (int i = 0; i < currentGameObjectEffect.Length; i++)
        {
            // A system's last particles could die after its start delay plus lifetime. For
            // example, 0.5 + 2 gives 2.5, so the object is destroyed at 2.8 s.
            float tempTime = currentGameObjectEffect[i].main.startDelayMultiplier + currentGameObjectEffect[i].main.startLifetimeMultiplier;
            if (tempTime > effectPlayTime)
            {
                effectPlayTime = tempTime;
            }
        }
        Destroy(gameObject, effectPlayTime + 0.3f);
    }
}
