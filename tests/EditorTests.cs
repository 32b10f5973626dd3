/*
 * Checks the image bar's delete and move actions through the example's scene, and FlagEraser, the
 * image flip and the string and list helpers on small inputs. The scene's main text starts as Hi,
 * the cat tag, and, the dog tag, then an exclamation mark. Clicks go through Scene.Click and
 * Scene.ClickMainText, as in the example's input.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Assets.Scripts.Extensions;
using Assets.Scripts.Images;
using ListExtended;
using TMPro;
using Xunit;

public class EditorTests
{
    private const string Cat = "<sprite name=\"cat\">";
    private const string Dog = "<sprite name=\"dog\">";

    [Fact]
    public void DeletedImageLeavesTheTextAndItsBarItemIsDestroyed()
    {
        // The watch drive is left empty, since these tests never read or write day files.
        Scene scene = new Scene("");
        scene.Click("cat", "DeleteImage");
        // Only the cat tag is cut out, so the spaces on both sides of it remain.
        Assert.Equal($"Hi  and {Dog}!", scene.MainText.text);
        Assert.True(scene.Objects["cat"].gameObject.destroyed);
    }

    [Fact]
    public void MovedImageStandsAtTheClickedPlace()
    {
        Scene scene = new Scene("");
        scene.Click("dog", "MoveImage");
        // Caret 3 lies before the dog tag's start, so the caret is not shifted and the dog lands
        // right after "Hi ".
        scene.ClickMainText(3);
        Assert.Equal($"Hi {Dog}{Cat} and !", scene.MainText.text);

        scene.Click("cat", "MoveImage");
        // The text is now 47 characters, so the caret is 46. The cat tag starts at 22, so the
        // caret drops by the tag's 19 characters to 27. That is the index of ! once the tag is
        // removed.
        scene.ClickMainText(scene.MainText.text.Length - 1);
        Assert.Equal($"Hi {Dog} and {Cat}!", scene.MainText.text);
    }

    /// <summary>
    /// The out argument only rebinds the lambda's own parameter, so the asserts read the field
    /// object passed in. The five-second wait turns an endless loop into a failed test.
    /// </summary>
    private static TMP_InputField Erase(string text, int anchor, int focus, Action<FlagEraser, TMP_InputField> erase)
    {
        var field = new TMP_InputField { text = text, selectionStringAnchorPosition = anchor, selectionStringFocusPosition = focus };
        Assert.True(Task.Run(() => erase(new FlagEraser(), field)).Wait(5000), "the eraser hangs");
        return field;
    }

    [Fact]
    public void FlagEraserRemovesOneKindOfTagAndKeepsTheSelection()
    {
        // The selection 9 to 14 covers world; after <b> is gone, the test expects focus 6 and
        // anchor 11.
        TMP_InputField bold = Erase("Hello <b>world</b> today", 9, 14, (e, f) => e.EraseBold(f, "", out f));
        Assert.Equal("Hello world today", bold.text);
        Assert.Equal((6, 11), (bold.selectionStringFocusPosition, bold.selectionStringAnchorPosition));

        TMP_InputField color = Erase("Say <color=#ff0000>red</color> now", 4, 30, (e, f) => e.EraseColor(f, "", out f));
        Assert.Equal("Say red now", color.text);

        TMP_InputField mark = Erase("Plain text here", 6, 10, (e, f) => e.EraseMark(f, "", out f));
        Assert.Equal("Plain text here", mark.text);

        TMP_InputField lineBreak = Erase("<b>One<br>two</b> end", 3, 13, (e, f) => e.EraseBold(f, "", out f));
        Assert.Equal("One<br>two end", lineBreak.text);
    }

    [Fact]
    public void FlagEraserStopsAtTheEdgesOfTheTextAndTheSelection()
    {
        // A selection inside Hello, at either end of the text, or in empty text is expected to
        // change nothing.
        Assert.Equal("Hello <b>world</b>", Erase("Hello <b>world</b>", 2, 4, (e, f) => e.EraseBold(f, "", out f)).text);
        Assert.Equal("Hello <b>world</b>", Erase("Hello <b>world</b>", 0, 0, (e, f) => e.EraseBold(f, "", out f)).text);
        Assert.Equal("Hello <b>world</b>", Erase("Hello <b>world</b>", 18, 18, (e, f) => e.EraseBold(f, "", out f)).text);
        Assert.Equal("", Erase("", 0, 0, (e, f) => e.EraseBold(f, "", out f)).text);
        // Only the bold pair goes; the italic tags inside it stay.
        Assert.Equal("Hi <i>word</i>", Erase("Hi <b><i>word</i></b>", 3, 6, (e, f) => e.EraseBold(f, "", out f)).text);
        Assert.Equal("Hi <b></b> there", Erase("Hi <b></b> there", 3, 10, (e, f) => e.EraseBold(f, "", out f)).text);
    }

    [Fact]
    public void FlipReversesTheRows()
    {
        byte[] rows = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 };
        // Twelve bytes with the arguments 2 and 3 are expected back as three four-byte rows in
        // reverse order.
        Assert.Equal(new byte[] { 9, 10, 11, 12, 5, 6, 7, 8, 1, 2, 3, 4 }, new ImageOperations().FlipPixelsInRawTexture(rows, 2, 3));
    }

    [Fact]
    public void TruncateCutsOnlyLongStrings()
    {
        Assert.Equal("Hel", "Hello".Truncate(3));
        Assert.Equal("Hi", "Hi".Truncate(3));
        Assert.Null(((string)null).Truncate(3));
        Assert.Equal("", "".Truncate(-1));
    }

    [Fact]
    public void ListExtendedFindsAndAdds()
    {
        // AllIndexesOf is expected not to count overlapping matches, while AllIndexesWithValue
        // counts them; an empty pattern throws.
        Assert.Equal(new[] { 0, 2 }, "aaaa".AllIndexesOf("aa"));
        Assert.Equal(new[] { 0, 1 }, "aaa".AllIndexesWithValue("aa").Keys);
        Assert.Throws<ArgumentException>(() => "a".AllIndexesOf(""));
        Assert.Throws<ArgumentException>(() => "a".AllIndexesWithValue(""));

        // The cast picks the ICollection extension over List's own AddRange; the 2 already present
        // and the null range are expected to add nothing.
        var list = new List<int> { 1, 2 };
        ((ICollection<int>)list).AddRange(new[] { 2, 3 });
        ((ICollection<int>)list).AddRange(null);
        Assert.Equal(new[] { 1, 2, 3 }, list);
    }
}
