/*
 * Holds the main text's input field, which ImageTextEditor reaches through EditorMenu.Instance.
 */
using TMPro;
using UnityEngine;

public class TextEditManager : MonoBehaviour
{
    public TMP_InputField mainTextInputField;
}
