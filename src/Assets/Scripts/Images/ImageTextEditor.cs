using TMPro;
using UnityEngine;

namespace Assets.Scripts.Images
{
    /// <summary>
    /// Edits the images of the main text, each a sprite tag &lt;sprite name="NAME"&gt;.
    /// </summary>
    public class ImageTextEditor : MonoBehaviour
    {
        private string movingImageName;

        private TMP_InputField MainText
        {
            get { return EditorMenu.Instance.officeManager.textEditManager.mainTextInputField; }
        }

        private ImageSpriteSearchResult FindSprite(string imageName)
        {
            string tag = $"<sprite name=\"{imageName}\">";
            int start = MainText.text.IndexOf(tag);
            return new ImageSpriteSearchResult(start, start + tag.Length, imageName);
        }

        /// <summary>
        /// Removes the image's tag from the main text; the bar item is removed by its caller.
        /// </summary>
        public void DeleteImage(string imageName, bool removeBarItem)
        {
            ImageSpriteSearchResult sprite = FindSprite(imageName);
            MainText.text = MainText.text.Remove(sprite.StartIndex, sprite.EndIndex - sprite.StartIndex);
        }

        /// <summary>
        /// The next click in the main text moves the image's tag to the caret.
        /// </summary>
        public void TurnOnMoveMode(string imageName)
        {
            movingImageName = imageName;
        }

        /// <summary>
        /// Wired to the main text's click; ends a move started by TurnOnMoveMode.
        /// </summary>
        public void MainTextClicked()
        {
            if (movingImageName == null) { return; }

            ImageSpriteSearchResult sprite = FindSprite(movingImageName);
            movingImageName = null;

            int length = sprite.EndIndex - sprite.StartIndex;
            string tag = MainText.text.Substring(sprite.StartIndex, length);
            int caret = MainText.selectionStringFocusPosition;
            // The tag shows as one character, so the caret is never inside it.
            if (caret > sprite.StartIndex) { caret -= length; }
            MainText.text = MainText.text.Remove(sprite.StartIndex, length).Insert(caret, tag);
        }
    }
}
