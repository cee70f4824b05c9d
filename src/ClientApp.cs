/*
 * Boots the game. Awake publishes this component as the static instance. Start then loads the main
 * page prefab under the UI root, hands it to GameControler and starts the saved level. The current
 * level lives in PlayerPrefs and is read again on every get.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ClientApp : MonoBehaviour
{

    public static ClientApp instance;
    public Camera sceneCamera;
    public Camera mainCamera;
    public Transform uiRoot;

    /// <summary>
    /// The screenwidth.
    /// </summary>
    private float screenwidth;
    /// <summary>
    /// The screenheight.
    /// </summary>
    private float screenheight;
    public float Screenwidth { get { return Screen.width; } }
    public float Screenheight { get { return Screen.height; } }

    public const int MAX_LEVEL = 182;
    int currentLevelID = 1;
    /// <summary>
    /// The setter wraps anything above MAX_LEVEL back to 1 (183 becomes 1, 182 stays) and saves at
    /// once; zero or negative values are stored as given.
    /// </summary>
    public int CurrentLevelID { get { currentLevelID = PlayerPrefs.GetInt("CurrentLevelID", 1); return currentLevelID; } set { if (value > MAX_LEVEL) { currentLevelID = 1; } else { currentLevelID = value; } PlayerPrefs.SetInt("CurrentLevelID", currentLevelID); PlayerPrefs.Save(); } }
    void Awake()
    {
        // Set in Awake so that the Start below and other scripts can reach instance.
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        IsOtherIphon();
        GameObject MainPage = Resources.Load<GameObject>("Prefab/UI/MainPage");
        MainPage = GameObject.Instantiate(MainPage, instance.uiRoot);
        MainPage.transform.localPosition = Vector3.zero;
        MainPage.transform.localRotation = Quaternion.Euler(Vector3.zero);
        MainPage.transform.localScale = Vector3.one;
        GameControler.instance.mainPage = MainPage.GetComponent<MainPage>();
        GameControler.instance.InitGame(instance.CurrentLevelID, false);
    }

    void IsOtherIphon()
    {
        if (WJUtils.IsIphoneXSeries())
        {
            float screenFit = 1125 * 1f / 2001;
            float wScale = Screenwidth / Screenheight;
            screenFit = wScale / screenFit;
            sceneCamera.orthographicSize = 18f;
        }

        if (WJUtils.IsIPad())
        {
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
