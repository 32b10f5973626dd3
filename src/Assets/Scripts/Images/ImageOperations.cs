/*
 * Returns a new array with the rows of a raw buffer in reverse order, at two bytes per pixel. The
 * result is width × height × 2 bytes long.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Images
{
    public class ImageOperations
    {
        // резвернуть кадр по вертикале.
        public byte[] FlipPixelsInRawTexture(byte[] texture, int width, int height)
        {
            List<byte> newList = new List<byte>();

            for (int imageY = height - 1; imageY >= 0; imageY--)
            {
                for (int imageX = 0; imageX < width; imageX++)
                {
                    // Row y starts at y*width*2. For width 2 and height 2, the output takes bytes
                    // 4–7 first and then bytes 0–3.
                    var index = imageX * 2 + imageY * width * 2;

                    newList.Add(texture[index]);
                    newList.Add(texture[index + 1]);
                }
            }
            return newList.ToArray();
        }

    }
}
