/*
 * Drives a board block's guide highlight and a one-off sweep effect. SetHightLightInfo stores the
 * timing and direction and rotates the highlight sprite to face that direction. It then starts
 * SetHightLight, which fades the sprite's alpha in and out without end by chaining tweens that
 * call it again. isFirstPlay, shared between the two, picks the first delay once and the repeat
 * interval after that. ShowSaoGuang is a coroutine, so it runs only when started through
 * StartCoroutine.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CommonCube : MonoBehaviour
{
    public enum TipIconDir
    {
        Left,
        Right,
        Top,
        Bottom,
    }

    public bool isInvalidateArea = false;//可无效区域
    public int areaIndex = 0;//雕刻路线所属区域
    public CarverDirType carverType;
    public SpriteRenderer hightLight;//引导高光
    public int carverIndex = 1;//1为开始/禁止方块，5为结束方块
    public bool isCanCarver = true;//方块是否可雕刻
    private float firtWaitTime = 0;//首个方块延迟高亮时间
    public const float HIGHTLIGHT_ENTER_TIME = 0.15f;//高亮显示过渡时间
    public const float HIGHTLIGHT_FADE_TIME = 0.4f;//高亮显示过渡时间
    public const float HIGHTLIGHT_WAIT_TIME = 0.05f;//高亮停止时间
    private float waitSpaceTime = 5;//方块高亮间隔时间
    private TipIconDir tipIconDir;//高光展示方向
    private bool isFirstPlay = true;//是否第一次播放

    private void Start()
    {

    }

    private void Update()
    {
       
    }

    public void SetHightLightInfo(float firstWaitTime,float waitSpace,TipIconDir iconDir)
    {
        firtWaitTime = firstWaitTime;
        waitSpaceTime = waitSpace;
        tipIconDir = iconDir;
        isFirstPlay = true;
        // The sprite's unrotated pose serves Left, Right flips it by 180 degrees, and Top and
        // Bottom turn it a quarter turn each way about z.
        switch (tipIconDir)
        {
            case TipIconDir.Left:
                hightLight.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                break;
            case TipIconDir.Right:
                hightLight.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
                break;
            case TipIconDir.Top:
                hightLight.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -90));
                break;
            case TipIconDir.Bottom:
                hightLight.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
                break;
        }

        SetHightLight();
    }
    
    /// <summary>
    /// 获取当前方块提示方向
    /// </summary>
    public TipIconDir GetTipIconDir()
    {
        return tipIconDir;
    }

    /// <summary>
    /// 方块高亮
    /// </summary>
    public void SetHightLight()
    {
        UT_Helper.SetActive(hightLight.gameObject, true);
        hightLight.color = new Color(hightLight.color.r, hightLight.color.g, hightLight.color.b, 0);
        // One cycle waits, fades alpha from 0 to 0.65 in 0.15 s, holds for 0.05 s, fades back to 0
        // in 0.4 s, and then restarts. With the default 5 s interval, each repeat lasts 5.6 s.
        DOTween.To(P =>
        {
            hightLight.color = new Color(hightLight.color.r, hightLight.color.g, hightLight.color.b, P);
        }
        , 0, 0.65f, HIGHTLIGHT_ENTER_TIME).SetDelay(isFirstPlay? firtWaitTime:waitSpaceTime).OnComplete(() =>
        {
            // This is cleared only after the first fade-in ends, so every later cycle uses
            // waitSpaceTime as its delay.
            isFirstPlay = false;
            DOTween.To(P =>
            {
                hightLight.color = new Color(hightLight.color.r, hightLight.color.g, hightLight.color.b, P);
            }
            , 0.65f, 0, HIGHTLIGHT_FADE_TIME).SetDelay(HIGHTLIGHT_WAIT_TIME).OnComplete(() =>
            {
                SetHightLight();
            });
        });
    }

    public IEnumerator ShowSaoGuang(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Material material = transform.GetComponent<Renderer>().material;//方块材质
        Material[] materials = transform.GetComponent<Renderer>().materials;
        // Slot 0 gets the loaded sweep material and slot 1 the block's own material, so both
        // render on the same mesh.
        materials = new Material[2];
        Material materialParticles = Resources.Load<Material>("Materials/HCG54saoguang");//扫光材质
        materials[0] = materialParticles;
        materials[1] = material;
        transform.GetComponent<Renderer>().materials = materials;
        // Drives the sweep material's float property from -5 to 5 over 1.2 s, and the material
        // stays attached afterwards.
        DOTween.To(P =>
         {
             materialParticles.SetFloat("_wanchengdu", P);
         }
         , -5, 5, 1.2f).OnComplete(() =>
         {
             Debug.Log("扫光完成");
         });

        
    }
}
