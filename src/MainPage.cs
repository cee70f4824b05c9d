/*
 * Drives the game screen: a first panel that waits for a tap, a game panel, and a lives bar and
 * text kept in step with GameData. Tapping the first panel marks the game as started, swaps the
 * panels and spawns a NewTips hint overlay. The first press on the game area after that removes
 * the overlay and either spends a life, scheduling the next refill, or, at zero lives, opens
 * RefillLivesPage. Pointer down and up switch GameControler's isCanCarver flag, and
 * isBreakDoubleHit blocks a press until the next release. Back and restart reinitialise the
 * current level, while the lives display is refreshed by the OnLivesUpdate event and every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TORVILOR;
using System;
using DG.Tweening;

/// <summary>
/// 游戏界面
/// </summary>
public class MainPage : MonoBehaviour
{
    public Text textLevelValue;
    public GameObject goFirstPanel;
    public GameObject goGamePanel;
    public UGUIEvent tapUIEvent;
    public UGUIEvent gameHandleUIEvent;
    public Transform tranTapIcon;
    public Button backBtn;
    public Button restartBtn;
    // 生命值条
    public Slider sliderLives;
    // 生命倒计时
    public Text textLives;
    // 更多
    public Button btnMore;
    // 联系我们
    public Button btnContact;


    [HideInInspector]
    public NewTips newTipsPanel;

    void Start()
    {
        // 问题屏幕适配
        if (WJUtils.IsIphoneXSeries())
        {
            // On screens where IsIphoneXSeries is true, the level text is moved down to y = -110
            // to fit that screen shape.
            textLevelValue.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, -110f, 0);
        }

        // The tap icon pulses without end: -1 loops with Yoyo shrinks it to 0.6 scale over 0.6 s
        // and back again.
        tranTapIcon.DOScale(0.6f, 0.6f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Flash);
        tapUIEvent.onPointerClick += tapUIEvent_onPointerClick;
        // The down and up handlers work as a pair: the up handler clears the flags that the down
        // handler checks and sets.
        gameHandleUIEvent.onPointerDown += gameHandleUIEvent_onPointerDown;
        gameHandleUIEvent.onPointerUp += gameHandleUIEvent_onPointerUp;
        backBtn.onClick.AddListener(BackBtnClick);
        restartBtn.onClick.AddListener(RestartBtnClick);

        // Only the first panel is visible at start; the game panel appears after the tap.
        ShowFirstPanel(true);
        ShowGamePanel(false);

        Debug.Log(GameData.GetLivesCount() + "/" + Singleton<LivesSystem>.Instance.MaxLives);

        // OnDestroy removes this subscription, so the static event does not keep calling a
        // destroyed page.
        GameData.OnLivesUpdate += OnLivesUpdate;

        if (GameData.GetLivesCount() > 0) {
            
            textLives.text = GameData.GetLivesCount () + "/" + Singleton<LivesSystem>.Instance.MaxLives;
        } else {

            textLives.text = Singleton<LivesSystem>.Instance.GetFormatTime ();
        }

        // The float cast matters: integer division would give 0 for any count below MaxLives, so 3
        // of 5 lives shows 0.6 instead of 0.
        sliderLives.value = ((float)GameData.GetLivesCount()) / Singleton<LivesSystem>.Instance.MaxLives;

        btnMore.gameObject.SetActive (false);
        btnContact.gameObject.SetActive (true);

        btnContact.onClick.AddListener (OnClickContact);
    }

    /// <summary>
    /// 点击游戏开始的的事件
    /// </summary>
    /// <param name="t">T.</param>
    void tapUIEvent_onPointerClick (PointerEventData t)
    {

        if (!GameControler.instance.isStartGame) {
            
            GameControler.instance.isStartGame = true;
        }

        ShowFirstPanel(false);
        ShowGamePanel(true);

        // The prefab is loaded and placed under ClientApp's uiRoot with its local transform reset,
        // so it sits centred, unrotated and at unit scale whatever the parent is. Keeping the
        // reference lets the next press, or back, remove it.
        GameObject goPage = Resources.Load<GameObject>("Prefab/UI/NewTips");

        goPage = Instantiate(goPage, ClientApp.instance.uiRoot);
        goPage.transform.localPosition = Vector3.zero;
        goPage.transform.localRotation = Quaternion.Euler(Vector3.zero);
        goPage.transform.localScale = Vector3.one;

        newTipsPanel = goPage.GetComponent<NewTips>();
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update() {

        // Polled every frame because the countdown text changes over time, while OnLivesUpdate
        // fires only when the count changes.
        if (GameData.GetLivesCount () == 0) {

            textLives.text = Singleton<LivesSystem>.Instance.GetFormatTime ();
        } else {

            textLives.text = GameData.GetLivesCount () + "/" + Singleton<LivesSystem>.Instance.MaxLives;
        }
    }


    /// <summary>
    /// Ons the lives update.
    /// </summary>
    /// <param name="count">Count.</param>
    void OnLivesUpdate(int count) {


        Debug.Log(GameData.GetLivesCount() + "/" + Singleton<LivesSystem>.Instance.MaxLives);

        if (GameData.GetLivesCount () > 0) {
            textLives.text = GameData.GetLivesCount () + "/" + Singleton<LivesSystem>.Instance.MaxLives;
        } else {
            textLives.text = Singleton<LivesSystem>.Instance.GetFormatTime ();
        }

        sliderLives.value = ((float)GameData.GetLivesCount()) / Singleton<LivesSystem>.Instance.MaxLives;
    }

    void OnDestroy() {

        GameData.OnLivesUpdate -= OnLivesUpdate;
    }

    /// <summary>
    /// 处理点击的事件
    /// </summary>
    /// <param name="t">T.</param>
    void gameHandleUIEvent_onPointerDown (PointerEventData t)
    {
        // While isBreakDoubleHit is set, the press is ignored and carving stays off; only
        // pointer-up clears the flag, so the player must lift and press again.
        if (GameControler.instance.isBreakDoubleHit) {

            GameControler.instance.isCanCarver = false;
            return;
        }

        GameControler.instance.isCanCarver = true;

        // The overlay exists only between the start tap and the first press, so a life is charged
        // once per start, not once per press.
        if (newTipsPanel != null) {

            Destroy(newTipsPanel.gameObject);
            newTipsPanel = null;

            if (GameData.GetLivesCount () > 0) {

                // The next refill time is now plus LifeRefillTime, set before the decrement; for
                // example, now 1000 with refill time 600 gives 1600.
                GameData.SetNextLifeRefillTime(Singleton<LivesSystem>.Instance.NowTimeSeconds() + Singleton<LivesSystem>.Instance.LifeRefillTime);

                GameData.ModLivesCount (-1);
            } else {

                Debug.Log("弹出广告恢复生命界面");
                // With no lives, the overlay is still removed but no life is taken; the refill
                // page is placed like the tips overlay and is not tracked here, since it destroys
                // itself.
                GameObject goRefillLivesPage = Resources.Load<GameObject>("Prefab/UI/RefillLivesPage");

                GameObject refillLivesPanel = Instantiate(goRefillLivesPage, ClientApp.instance.uiRoot);
                refillLivesPanel.transform.localPosition = Vector3.zero;
                refillLivesPanel.transform.localRotation = Quaternion.Euler(Vector3.zero);
                refillLivesPanel.transform.localScale = Vector3.one;
            }
        }
    }

    /// <summary>
    /// 处理松开的事件
    /// </summary>
    /// <param name="t">T.</param>
    void gameHandleUIEvent_onPointerUp (PointerEventData t)
    {
        // Releasing ends carving and re-arms presses that isBreakDoubleHit had blocked.
        GameControler.instance.isBreakDoubleHit = false;

        GameControler.instance.isCanCarver = false;
    }

    /// <summary>
    /// 返回键点击的事件
    /// </summary>
    void BackBtnClick() {
        
        // Back removes any remaining overlay, resets the level and returns to the first panel.
        if (newTipsPanel != null) {

            Destroy(newTipsPanel.gameObject);
            newTipsPanel = null;
        }

        GameControler.instance.InitGame (ClientApp.instance.CurrentLevelID, false);

        ShowFirstPanel (true);
        ShowGamePanel (false);
    }

    /// <summary>
    /// 点击更多
    /// </summary>
    void OnClickMore() {
    }

    /// <summary>
    /// onclick the contact
    /// </summary>
    void OnClickContact() {

        Debug.Log ("点击联系我们");

        string lineEnter = "\n";

        // The body carries the device ID, the app version and the padded config version, so
        // feedback can be matched to a device and build.
        string content = "<html><body>" +
            "用户ID:" + WJUtils.GetDeviceUID() + lineEnter +
            "版本号:" + Application.version + "(" + getConfVersion() + ")" + lineEnter + lineEnter +
            "请在下方输入你的问题:" +
            "</body></html>";

        string subject = "锤子高手用户反馈";

        WJUtils.SendEMail ("feedback@studio.example", subject, content, string.Empty);
    }

    string getConfVersion() {

        // Dots are removed and the result is right-padded with zeros to four characters: "1.2"
        // becomes "12" and then "1200". Longer strings stay unchanged because count is negative
        // and the loop does not run.
        var version = Application.version.Replace (".", string.Empty);

        for (int i = 0, count = 4 - version.Length; i < count; i++) {

            version += "0";
        }

        return version;
    }

    /// <summary>
    /// 重来点击的事件
    /// </summary>
    void RestartBtnClick() {

        // Restart resets the level but leaves the panels as they are.
        GameControler.instance.InitGame (ClientApp.instance.CurrentLevelID, false);
    }

    /// <summary>
    /// 设置关卡说明
    /// </summary>
    /// <param name="text">Text.</param>
    public void SetLevelText(string text) {

        textLevelValue.text = text;
    }

    public void ShowFirstPanel(bool isShow) {

        UT_Helper.SetActive (goFirstPanel, isShow);
    }

    public void ShowGamePanel(bool isShow) {

        UT_Helper.SetActive (goGamePanel, isShow);
    }
}
