/*
 * On Start, translates the sibling Text through LangMgr, keyed by its current content, or by str
 * when that is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextTranslate : MonoBehaviour
{
    private Text text;
    public string str;

    void Start()
    {
        text = GetComponent<Text>();
        if (text.text != null && text.text != string.Empty)
        {
            text.text = LangMgr.Instance().getWord(text.text);
        }
        else
        {
            text.text = LangMgr.Instance().getWord(str);
        }
    }

    void Update()
    {
    }
}
