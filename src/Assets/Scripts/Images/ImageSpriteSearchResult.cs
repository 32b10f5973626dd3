/*
 * Holds a sprite name with a start and end index. The setters are private, so the values are fixed
 * once the object is built.
 */
namespace Assets.Scripts.Images
{
    public class ImageSpriteSearchResult
    {
        public int StartIndex { get; private set; }
        public int EndIndex { get; private set; }
        public string SpriteName { get; private set; }

        public ImageSpriteSearchResult(int startIndex, int endIndex, string spriteName)
        {
            EndIndex = endIndex;
            StartIndex = startIndex;
            SpriteName = spriteName;
        }
    }
}
