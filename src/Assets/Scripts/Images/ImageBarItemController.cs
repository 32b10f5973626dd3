/*
 * Button handlers for one image entry in a bar. Each handler passes ImageName to the shared
 * ImageTextEditor, and deleting also destroys this entry's own GameObject.
 */
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Checksum;
using UnityEngine.UI;

namespace Assets.Scripts.Images
{
    public class ImageBarItemController : MonoBehaviour
    {
        public string ImageName;
        public ImageTextEditor ImageTextEditor;

        public void DeleteImage()
        {
            this.ImageTextEditor.DeleteImage(ImageName, false);
            Destroy(this.gameObject);
        }

        public void MoveImage()
        {
            this.ImageTextEditor.TurnOnMoveMode(ImageName);
        }
    }
}
