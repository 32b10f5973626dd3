using UnityEngine;

/// <summary>
/// The text editor's menu; the one in the scene is reachable through Instance.
/// </summary>
public class EditorMenu : MonoBehaviour
{
    public static EditorMenu Instance;

    public AlrerixOfficeManager officeManager;

    void Awake()
    {
        Instance = this;
    }
}
