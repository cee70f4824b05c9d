/*
 * Out-of-lives panel that shows the lives count, the refill countdown and a slider from GameData.
 * Its button adds GameConst.WatchVideoGetLives lives, and a close button appears after 2 seconds.
 * The panel destroys itself as soon as an OnLivesUpdate event reports a positive count, whether
 * the lives came from the button or from elsewhere.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RefillLivesPage : MonoBehaviour {

    // 生命值条
    public Slider sliderLives;
    // 生命倒计时
    public Text textLives;
    // 满血
    public Button btnWatchVideo;
    // 关闭
    public Button btnClose;
    // 面板退出倒计时
    public Text textCountdown;

    // Use this for initialization
    void Start () {

        // Close is hidden at first; the coroutine shows it 2 seconds later and also reinitialises
        // the current level.
        btnClose.gameObject.SetActive (false);

        btnWatchVideo.onClick.AddListener (OnClickWatchVideo);
        btnClose.onClick.AddListener (OnClickClose);

        Debug.Log(GameData.GetLivesCount() + "/" + Singleton<LivesSystem>.Instance.MaxLives);

        GameData.OnLivesUpdate += OnLivesUpdate;

        if (GameData.GetLivesCount() > 0) {

            textLives.text = GameData.GetLivesCount () + "/" + Singleton<LivesSystem>.Instance.MaxLives;
        } else {

            textLives.text = Singleton<LivesSystem>.Instance.GetFormatTime ();
        }

        sliderLives.value = ((float)GameData.GetLivesCount()) / Singleton<LivesSystem>.Instance.MaxLives;

        // 延迟显示
        StartCoroutine (DelayShowCloseButton ());
    }

    /// <summary>
    /// Ons the lives update.
    /// </summary>
    /// <param name="count">Count.</param>
    void OnLivesUpdate(int count) {

        Debug.Log(GameData.GetLivesCount() + "/" + Singleton<LivesSystem>.Instance.MaxLives);

        // This always writes the count form; if the count is still zero, the next Update
        // overwrites it with the countdown.
        textLives.text = GameData.GetLivesCount () + "/" + Singleton<LivesSystem>.Instance.MaxLives;

        sliderLives.value = ((float)GameData.GetLivesCount()) / Singleton<LivesSystem>.Instance.MaxLives;

        if (GameData.GetLivesCount() > 0) {
            // Destroying the page runs OnDestroy, which unsubscribes from the event.
            Destroy (gameObject);
        }
    }

    void OnDestroy() {

        GameData.OnLivesUpdate -= OnLivesUpdate;
    }

    // Update is called once per frame
    void Update () {

        // The countdown is shown whatever the lives count is.
        textCountdown.text = Singleton<LivesSystem>.Instance.GetFormatTime();

        if (GameData.GetLivesCount () == 0) {

            textLives.text = Singleton<LivesSystem>.Instance.GetFormatTime ();
        } else {

            textLives.text = GameData.GetLivesCount () + "/" + Singleton<LivesSystem>.Instance.MaxLives;
        }
    }


    /// <summary>
    /// 点击看视频
    /// </summary>
    void OnClickWatchVideo() {

        Debug.Log ("点击看视频");

        GameData.ModLivesCount (GameConst.WatchVideoGetLives);
    }

    /// <summary>
    /// 点击关闭
    /// </summary>
    void OnClickClose() {

        Destroy (gameObject);
    }


    /// <summary>
    /// 延迟协程显示关闭按钮
    /// </summary>
    /// <returns>The show close button.</returns>
    IEnumerator DelayShowCloseButton() {

        // WaitForSeconds uses scaled time, so the close button waits longer if Time.timeScale is
        // lowered.
        yield return new WaitForSeconds (2);

        btnClose.gameObject.SetActive (true);

        GameControler.instance.InitGame (ClientApp.instance.CurrentLevelID, true);
    }
}
