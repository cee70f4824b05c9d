using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 失败界面
/// </summary>
public class GameOverFail : MonoBehaviour
{
    public Button btnRetry;

    /// <summary>
    /// The retry button closes the panel and calls retry.
    /// </summary>
    public void ShowPanel(Action retry)
    {
        btnRetry.onClick.AddListener(() =>
        {
            Destroy(gameObject);
            retry();
        });
    }
}
