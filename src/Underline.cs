using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

// 添加下划线 就其本质其实就是复制了一个文本在其后面
// 然后让后面这个文本的文字内容全部设置为_,
// 经过计算算出来每个文两都能设置一个_
// 就可以达到满屏幕都是_其实都是下划线
public class Underline : MonoBehaviour
{
    private Text linkText;

    /// <summary>
    /// The Text is fetched in Awake so it is ready when Start calls CreateLink. If there is no Text
    /// component, CreateLink returns without doing anything.
    /// </summary>
    private void Awake()
    {
        linkText = GetComponent<Text>();
    }

    void Start()
    {
        CreateLink(linkText,onButtonClick);
    }

    // 这个函数完成了下划线的创建
    // onClickBtn用来在文本上添加一个按钮组件
    public void CreateLink(Text text,UnityAction onClickBtn)
    {
        if (text == null)
        {
            return;
        }

        // 复制一个text 
        Text mytext = GameObject.Instantiate(text);
        // The copy must not carry this component, or it would underline itself again.
        DestroyImmediate(mytext.GetComponent<Underline>());
        // 命名
        mytext.name = "Underline";
        // With stretched anchors and zero offsets below, the copy exactly covers the original
        // text's rect.
        mytext.transform.SetParent(text.transform);
        // 既然复制了一个新的文本作为下划线，那就要设置下划线文本的
        // RectTransform
        RectTransform rt = mytext.rectTransform;
        rt.anchoredPosition3D = Vector3.zero;
        rt.offsetMax = Vector2.zero;
        rt.offsetMin = Vector2.zero;
        rt.anchorMax = Vector2.one;
        rt.anchorMin = Vector2.zero;

        // 现在让下划线赋上'_'字符
        mytext.text = "_";
        // 在unity里面由于字体本身可能比较畸形导致文字的左右两边
        // 还有空隙
        float miniWidth = mytext.preferredWidth;
        float originWidth = text.preferredWidth;
        // 目的是要算出有多少个字符'_'才能达到将整个文本原先需要占用的空间给填满
        int underscoreCount = (int)Mathf.Round(originWidth / miniWidth);
        // 由于已经有一个'_'了所以从1开始
        for (int i = 1; i < underscoreCount; i++)
        {
            mytext.text += "_";
        }
        // 上面完成了下划线的创建

        // 下面在原文本上添加一个按钮组件 使文本可以被点击
        Button btn = text.gameObject.AddComponent<Button>();
        // 同时为这个按钮添加点击响应
        btn.onClick.AddListener(onClickBtn);
    }

    // 和unity界面上那个Add Listener差不多意思 是按钮的一个点击事件
    // 但是这个这里只是用来检测到了点击而已
    private void onButtonClick()
    {
        Debug.Log("onClick");
    }
}
