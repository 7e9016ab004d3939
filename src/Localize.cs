/*
 * On Start, sets a UI Text to the localized string for key; ExecuteInEditMode makes this run in
 * the editor too. An empty key leaves the text unchanged, and an unassigned Text falls back to the
 * one on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class Localize : MonoBehaviour
{
    public Text uguiText;

    public string key = "";


    private void Start()
    {
        if (string.IsNullOrEmpty(key))
        {
            return;
        }
        SetUGUIText();
    }
    private void SetUGUIText()
    {
        if (uguiText == null)
        {
            uguiText = GetComponent<Text>();
        }
        uguiText.text = MonoSingletonBase<LocalizationManager>.Instance.GetText(key);

    }
}
