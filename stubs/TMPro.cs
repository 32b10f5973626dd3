// Stand-in for TextMesh Pro's input field: only the members the scripts call.
namespace TMPro
{
    public class TMP_InputField
    {
        public string text = string.Empty;
        public int selectionStringAnchorPosition;
        public int selectionStringFocusPosition;
        public int selectionAnchorPosition;
        public int selectionFocusPosition;

        /// <summary>Gives the field the keyboard focus; a console has no focus to move.</summary>
        public void Select()
        {
        }
    }
}
