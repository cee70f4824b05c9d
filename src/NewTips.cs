/*
 * Hint overlay that pulses its handle icon in a tween loop until it is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 新版提示
/// </summary>
public class NewTips : MonoBehaviour {

    public RectTransform mainBg;
    public Button screenClick;
    public Transform tranHandle;

    void Start () {

        if (WJUtils.IsIphoneXSeries())
        {
        }

        ShowHandleAni ();
    }


    void ShowHandleAni (){

        // Each cycle waits 0.5 s, shrinks to 0.8 over 0.35 s, waits 2 s, grows back to 1 over 0.3
        // s, then calls itself again.
        tranHandle.DOScale (0.8f, 0.35f).SetDelay(0.5f).SetEase(Ease.Linear).OnComplete(()=> {

            tranHandle.DOScale (1f, 0.3f).SetDelay(2).SetEase(Ease.Linear).OnComplete(ShowHandleAni);
        });
    }

    void ScreenClick() {

        Destroy (gameObject);
    }
}
