using UnityEngine;

public class AlrerixOfficeManager : MonoBehaviour
{
    // The selected text and its start, as last left by FlagEraser.
    public static string strMidText;
    public static int iStart;

    public TextEditManager textEditManager;
}
