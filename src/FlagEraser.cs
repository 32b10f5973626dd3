using TMPro;
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;
using ListExtended;
using Assets.Scripts.Extensions;
using System;
using System.Linq;

/// <summary>
/// Removes one kind of TextMesh Pro rich text tag around or inside the selected text of an input
/// field, then selects the remaining text again.
/// </summary>
public class FlagEraser {

	private string strText;
	private string strMidString;
	private string param;//no use
	public int iStartIndex;
	public int iEndIndex;
	private TMP_InputField mainText;
    // Storing tags with their index position
    // As KeyValuePairs
    public Dictionary<int, string> openTags;
    public Dictionary<int, string> endTags;
    private bool tagsInside = false;
    public bool bErased = false; // was bold tag erased at all
    public bool iErased = false; // same as above for italics
    public bool uErased = false; // same as above for underline
    public bool canUndoBIU = false; // Tells if BIU tags were erased or not (later used for turning off buttons in EditorMenu.cs) // can undo B U I any of them?
    public bool hasAnyTags = false;
    private int iEndTemp;
    private int iStartTemp;
    private int openCount = 0; // counting numer of open tags inside selected string (not from outside)
    private int closeCount = 0; // same but closing tags
    private int openClosestIndex = -1; // indexes of closest tags outside selected string
    private int closeClosestIndex = -1;

    /// <summary>
    /// This class is not a MonoBehaviour, so Start is never called by Unity; the field is set by
    /// each Erase method instead.
    /// </summary>
    void Start () {
        mainText = EditorMenu.Instance.officeManager.textEditManager.mainTextInputField;
	}

	public void EraseBold(TMP_InputField mainTextInputField,string called,out TMP_InputField mainTextInput)
	{
		mainText = null;
		this.mainText = mainTextInputField;
		NewPrepare ();
		FindAllTags ("b");
		NewFinish ();
		mainTextInput = mainText;
	}

	public void EraseItalic(TMP_InputField mainTextInputField,string called,out TMP_InputField mainTextInput)
	{
		mainText = null;
		this.mainText = mainTextInputField;
		NewPrepare ();
		FindAllTags ("i");
		NewFinish ();
		mainTextInput = mainText;
	}

	public void EraseUnderline(TMP_InputField mainTextInputField,string called,out TMP_InputField mainTextInput)
	{
		mainText = null;
		this.mainText = mainTextInputField;
		NewPrepare ();
		FindAllTags ("u");
		NewFinish ();
		mainTextInput = mainText;
	}

	public void EraseAlignment(TMP_InputField mainTextInputField,string called,out TMP_InputField mainTextInput)
	{
		mainText = null;
		this.mainText = mainTextInputField;
		NewPrepare ();
		FindAllTags ("align");
		NewFinish ();
		mainTextInput = mainText;
	}
	public void EraseLastFont(TMP_InputField mainTextInputField,string called,out TMP_InputField mainTextInput)
	{
		mainText = null;
		this.mainText = mainTextInputField;
		NewPrepare ();
		FindAllTags ("font");
		NewFinish ();
		mainTextInput = mainText;
	}
    public void EraseColor(TMP_InputField mainTextInputField, string called, out TMP_InputField mainTextInput)
    {
        mainText = null;
        this.mainText = mainTextInputField;
        NewPrepare();
        FindAllTags("color");
        NewFinish();
        mainTextInput = mainText;
    }

    public void EraseMark(TMP_InputField mainTextInputField, string called, out TMP_InputField mainTextInput)
    {
        mainText = null;
        this.mainText = mainTextInputField;
        NewPrepare();
        FindAllTags("mark");
        // The mark pass reselects the text only when the whole text held at least one "<mark" tag.
        if (hasAnyTags)
        {
            NewFinish();
        }
        hasAnyTags = false;
        mainTextInput = mainText;
    }
    public void EraseFontSize(TMP_InputField mainTextInputField, string called, out TMP_InputField mainTextInput)
    {
        mainText = null;
        this.mainText = mainTextInputField;
        NewPrepare();
        FindAllTags("size");
        NewFinish();
        mainTextInput = mainText;
    }
    public void EraseMargin(TMP_InputField mainTextInputField, int called, out TMP_InputField mainTextInput)
    {
        mainText = null;
        this.mainText = mainTextInputField;
        NewPrepare();
        FindAllTags("margin");
        NewFinish();
        mainTextInput = mainText;
    }
    /// <summary>
    /// Reads the selection into iStartIndex and iEndIndex with start always the smaller one,
    /// whichever way the user dragged.
    /// </summary>
    private void NewPrepare()
    {
        this.strText = mainText.text;
        iStartIndex = 0;
        iEndIndex = 0;
        if (mainText.selectionStringFocusPosition < mainText.selectionStringAnchorPosition)
        {
            iStartIndex = mainText.selectionStringFocusPosition;
            iEndIndex = mainText.selectionStringAnchorPosition;
        }
        else
        {
            iEndIndex = mainText.selectionStringFocusPosition;
            iStartIndex = mainText.selectionStringAnchorPosition;
        }

        if (iEndIndex > 0 && strText[iEndIndex - 1] == ' ') // ignore space at the end if text selected that way
        {
            iEndIndex = iEndIndex - 1;
        }

        int diff = iEndIndex - iStartIndex;
        strMidString = strText.Substring(iStartIndex, iEndIndex - iStartIndex);

        // Moves the start past every tag that opens at the selection start, so "<b><i>word" starts
        // at "word".
        if (iStartIndex < iEndIndex && strText[iStartIndex] == '<') // if cursor starts before tag
        {
            while (iStartIndex < iEndIndex && strText[iStartIndex] == '<')
            {
                for (int i = iStartIndex; i < iEndIndex; i++)
                {
                    if (strText[i] == '>')
                    {
                        iStartIndex = i + 1;
                        break;
                    }
                }
            }
        }
        // Moves the end back before trailing closing tags, so "word</i></b>" ends right after
        // "word".
        if (iEndIndex > 0 && strText[iEndIndex - 1] == '>') // if cursour ends after closing tag
        {
            while (iEndIndex > iStartIndex && strText[iEndIndex - 1] == '>')
            {
                for (int i = iEndIndex - 1; i > iStartIndex; i--)
                {
                    if (i == strText.Length)
                    {
                        i--;
                    }
                    if (strText[i] == '<')
                    {
                        iEndIndex = i;
                        break;
                    }
                }
            }
        }
        if (iStartIndex > 0 && iEndIndex > iStartIndex)
        {
            if (strText.Substring(iEndIndex - 1, 1) == ">")
            {
                for (int i = 0; i < diff; i++)
                {
                    if (strText.Substring(iEndIndex - i - 1, 1) == "<")
                    {
                        iEndIndex = iEndIndex - i - 1;
                        break;
                    }
                }
            }
        }
        strMidString = strText.Substring(iStartIndex, iEndIndex - iStartIndex);
    }

    /// <summary>
    /// Writes the edited text back and selects the first place at or after the start where the
    /// remaining selected text occurs, since its position may have moved.
    /// </summary>
    private void NewFinish()
    {
        mainText.text = strText;
        if (!String.IsNullOrEmpty(strMidString))
        {
            var indexValues = strText.AllIndexesWithValue(strMidString);
            for (int i = iStartIndex; i < strText.Length; i++)
            {
                if (indexValues.ContainsKey(i))
                {
                    iStartIndex = i;
                    break;
                }
            }
        }
        // Publishes the selected text and its start on the office manager's static fields.
        AlrerixOfficeManager.strMidText = strMidString;
        AlrerixOfficeManager.iStart = iStartIndex;
        mainText.selectionAnchorPosition = iStartIndex + strMidString.Length;
        mainText.selectionFocusPosition = iStartIndex;
        mainText.selectionStringFocusPosition = iStartIndex;
        mainText.selectionStringAnchorPosition = iStartIndex + strMidString.Length;
        mainText.Select();
    }

    private void FindAllTags(string called)
    {
        // Find all indexes of open and close tags
        // Create dictionaries
        openTags = strText.AllIndexesWithValue(OpenTag(called));
        // Align tags are handled without closing tags, so endTags keeps its previous value on
        // align passes.
        if(called != "align")
        {
            endTags = strText.AllIndexesWithValue("</" + called + ">");
        }
        if(called == "mark" && openTags.Count > 0)
        {
            hasAnyTags = true;
        }

        // Tags inside the selection are removed first, then the nearest enclosing pair outside it
        // is found and removed.
        CheckAndEraseInside(called);
        CheckOutside(called);
        if(openCount > 0)
        {
            CheckForErasing(called, openClosestIndex, closeClosestIndex, out closeClosestIndex);
            EraseTags(called, openClosestIndex, closeClosestIndex, openCount, closeCount);
        }
        tagsInside = false;
        if (called == "b" || called == "i" || called == "u")
        {
            CanUndoBIU(called);
        }
    }

    // Bold, italic and underline tags take no value, so they are matched whole and "<br>" or
    // "<indent=...>" are not taken for them.
    private static string OpenTag(string called)
    {
        return called == "b" || called == "i" || called == "u" ? "<" + called + ">" : "<" + called;
    }

    /// <summary>
    /// Walks the closing tags from the closest one outward and returns the first one that has no
    /// matching open tag between it and the last match, or -1.
    /// </summary>
    private void CheckForErasing(string called, int openClosestIndex, int closeClosestIndex, out int closeIndexToErase)
    {
        // checking if highlighted text is inside of any other tags
        // checking if any other tags are opened before the open tag that we want to erase
        //"closeIndexToErase" is -1 so if there are any indexes left there, they will be erased

        List<int> endList = new List<int>();
        if (called != "align")
        {
            endList = new List<int>(endTags.Keys);
        }
        List<int> openList = new List<int>(openTags.Keys);
        bool foundAll = true;

        closeIndexToErase = -1;
        int closeIndex = closeClosestIndex;
        int openIndex = openClosestIndex;
        if(called != "align" && closeClosestIndex >= 0)
        {
            for (int i = endList.IndexOf(closeClosestIndex); i < endList.Count && foundAll; i++)
            {
                foundAll = false;
                closeIndex = endList[i];
                for (int j = closeIndex; j > openIndex; j--)
                {
                    if(openList.Contains(j))
                    {
                        openIndex = closeIndex;
                        foundAll = true;
                        break;
                    }
                }
                if(!foundAll)
                {
                    closeIndexToErase = closeIndex;
                }
            }
        }
    }

    /// <summary>
    /// Counts the called tags around the selection and records the nearest opening tag at or before
    /// the start and the first closing tag at or after the end.
    /// </summary>
    private void CheckOutside(string called)
    {
        openCount = 0;
        closeCount = 0;
        openClosestIndex = -1;
        closeClosestIndex = -1;
        if (iStartIndex > 0)
        {
            if (strText[iStartIndex - 1] == '>')
            {
                if (HasCalledTag(called)) // can undo text styling only if it has any tags outside
                {
                    foreach (var tag in openTags)
                    {
                        openCount++;
                        if (tag.Key <= iStartIndex)
                        {
                            openClosestIndex = tag.Key;
                        }
                    }
                }
            }
        }
        else if(iStartIndex == 0) // text styling can also exist at index 0
        {
            if(iStartIndex < strText.Length && strText[iStartIndex] == '<')
            {
                foreach (var tag in openTags)
                {
                    openCount++;
                    if (tag.Key <= iStartIndex)
                    {
                        openClosestIndex = tag.Key;
                    }
                }
            }
        }

        // At the very end of the text the selection must end on a '>', and the loop below goes
        // back until the first "</called>" in the whole text sits at that index.
        if (iEndIndex != strText.Length)
        {
            if (called != "align")
            {
                if (strText[iEndIndex] == '<')
                {
                    foreach (var tag in endTags)
                    {
                        closeCount++;
                        if (tag.Key >= iEndIndex)
                        {
                            if (closeClosestIndex == -1)
                            {
                                closeClosestIndex = tag.Key;
                            }
                        }
                    }
                }
            }
        }
        else if (iEndIndex > 0 && strText[iEndIndex - 1] == '>')
        {
            int closeFirstIndex;
            int tempIndex = iEndIndex - 1;
            while (true) // look for index of </ that has closing tag for highlighted ext
            {
                if (strText.IndexOf("</" + called + ">") == tempIndex)
                {
                    closeFirstIndex = tempIndex;
                    break;
                }
                tempIndex--;

            }
            foreach (var tag in endTags)
            {
                closeCount++;
                if (tag.Key >= closeFirstIndex)
                {
                    if (closeClosestIndex == -1)
                    {
                        closeClosestIndex = tag.Key;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The closing tag is removed before the opening tag, because the opening tag lies earlier and
    /// removing it first would shift the closing tag's index.
    /// </summary>
    private void EraseTags(string called, int oIndex, int cIndex = 0, int oCount = 0, int cCount = 0)
    {
        int iEnd = 0;
        int offset = 0;

        if (oCount > 0 && oIndex != -1)
        {
            for (int i = oIndex; i < iEndIndex; i++)
            {
                if (strText[i] == '>')
                {
                    iEnd = i + 1;
                    break;
                }
            }
            if (called != "align" && cCount > 0 && cIndex >= 0)
            {
                // called.Length + 3 is the length of "</" plus the name plus ">", for example 4
                // for "</b>".
                offset = cIndex + called.Length + 3;
                strText = strText.Remove(cIndex, offset - cIndex);

                iEndIndex = cIndex;

                strMidString = strText.Substring(iStartIndex, (iEndIndex - iStartIndex));
                if (called == "b")
                {
                    bErased = true;
                }
                if (called == "i")
                {
                    iErased = true;
                }
                if (called == "u")
                {
                    uErased = true;
                }
            }
            if ((called == "align" && cCount <= 0) || (called != "align" && cCount > 0))
            {
                if (strText.IndexOf(">") == (iStartIndex - 1))
                {
                    // iStartIndex is adjusted here only when the first '>' in the text sits right
                    // before the selection.
                    iStartIndex -= iEnd - oIndex;
                }
                strText = strText.Remove(oIndex, iEnd - oIndex);

                iEndIndex -= iEnd - oIndex;

                iStartIndex = oIndex;

                if (called == "b")
                {
                    bErased = true;
                }
                if (called == "i")
                {
                    iErased = true;
                }
                if (called == "u")
                {
                    uErased = true;
                }
            }
        
        }
        strMidString = strText.Substring(iStartIndex, (iEndIndex - iStartIndex));
    }

    /// <summary>
    /// Removes pairs of the called tag that lie within the selection, widening the start to whole
    /// words only while the opening tags are gathered.
    /// </summary>
    private void CheckAndEraseInside(string called) // erase tags that are within selected text
    {
        List<int> openTagsToErase = new List<int>(); 
        List<int> closeTagsToErase = new List<int>();

        CheckStartings();// if user sleect any word partially modify selection to full words

        foreach (var item in openTags)
        {
            if (item.Key >= iStartIndex && item.Key < iEndIndex)
            {
                openTagsToErase.Add(item.Key);
            }
        }
        // undo casting changes
        iStartIndex = iStartTemp;
        // We don't need to cast checking inside, since there has to be both opened and closing tag
        if (called != "align")
        {
            foreach (var item in endTags)
            {
                if (item.Key <= iEndIndex && item.Key > iStartIndex)
                {
                    closeTagsToErase.Add(item.Key);
                }
            }
        }

        int offset = 0;
        int iEndCheck = iEndIndex;
        if (closeTagsToErase.Count > 0 && openTagsToErase.Count > 0)
        {
            // move backwards thrugh it
            // avoid shifting axis
            foreach (var item in closeTagsToErase.AsEnumerable().Reverse())
            {
                strText = strText.Remove(item, called.Length + 3);
                offset++;
                if (item != iEndIndex)
                {
                    iEndIndex = iEndIndex - (called.Length + 3);
                }
                // bold, italic and underline should not need closing tags

                if (iEndCheck == closeTagsToErase[(closeTagsToErase.Count - 1)] && called != "i" && called != "u" && called != "b" && openTagsToErase.Count < closeTagsToErase.Count)
                {
                    strText = strText.Insert(iEndIndex, "</" + called + ">");
                    offset--;
                    iEndIndex = iEndIndex + (called.Length + 3);
                    iEndCheck = strText.Length + 1;
                }
            }
            closeTagsToErase.Clear();
        }
        openTags = strText.AllIndexesWithValue(OpenTag(called));
        // dealing with align
        // in align situation there should not be any closing tag OR there should be the same amount of them as of opened ones
        // BUT there was some deleting mistake if only alignment was erased
        // my addition allows us to open it again before entering this statement, so now we have possible situations where this tag has to be removed

        if(called == "align")
        {
            offset = openTagsToErase.Count;
        }

        // go backwards through it
        //Reverse the openTags dictionary and put it into the List (Just the Key part)
        openTagsToErase.Clear();
        // Opening tags are walked from the end of the text back, so removals do not shift the
        // indexes still to be removed.
        foreach (var item in openTags.Reverse())
        {
            if (offset > 0 && item.Key < iEndIndex)
            {
                openTagsToErase.Add(item.Key);
                offset--;
            }
        }
        // for all indexes found within highlited text remove that tag
        // update endtags and opentags dictionaries and strmidtext
        if (openTagsToErase.Count > 0)
        {
            foreach (var item in openTagsToErase)
            {
                // checking for closing bracket which is index after opened tag - "<" - so we need to add 1
                int iEnd = 0;
                int iTemp = item;
                // Finds the '>' that ends this opening tag, so tags with values such as
                // "<color=#fff>" are removed whole.
                while (true) // break when founded specific index
                {
                    if (strText[iTemp] == '>')
                    {
                        iEnd = iTemp - item + 1;
                        break;
                    }
                    iTemp++;
                }
                strText = strText.Remove(item, iEnd);
                iEndIndex = iEndIndex - iEnd;

                if (called == "b")
                {
                    bErased = true;
                }
                if (called == "i")
                {
                    iErased = true;
                }
                if (called == "u")
                {
                    uErased = true;
                }
            }
            if (iStartIndex > openTagsToErase[(openTagsToErase.Count - 1)])
            {
                iStartIndex = openTagsToErase[(openTagsToErase.Count - 1)];
            }
            openTagsToErase.Clear();
        }
        openTags = strText.AllIndexesWithValue(OpenTag(called));
        if (called != "align")
        {
            endTags = strText.AllIndexesWithValue("</" + called + ">");
        }

        strMidString = strText.Substring(iStartIndex, (iEndIndex - iStartIndex));
    }
	// casting edges of selected text as there can't be partially selected tags
	private void CheckEndings ()
	{
        
        iEndTemp = iEndIndex;
		if(iEndIndex != strText.Length)
		{// check if not at very end of text
			while(iEndIndex != strText.Length || strText [iEndIndex] != ' ') 
			{// while not space character
				int tempIndex = iEndIndex;
				while(true)
				{
					if (strText [iEndIndex] == ' ') 
					{
						break;
					}
					if (strText [tempIndex] == '>') 
					{
						iEndIndex = tempIndex +1;
						break;
					}
					tempIndex++;
				}
				if(iEndIndex == strText.Length || strText[iEndIndex] == ' ')
				{
					break;
				}
			}
		}
	}
	// casting egdes of selected text, as there can't be partially selected tags
	private void CheckStartings ()
	{
		iStartTemp = iStartIndex;
		if(iStartIndex != 0 && iStartIndex != strText.Length)
		{// check if not at very beginning or end of text
			while(iStartIndex != 0 || strText [iStartIndex] != ' ') 
			{// while not space character
                
				int tempIndex = iStartIndex;
				while(true)
				{
					if (tempIndex == 0 || strText [tempIndex] == ' ') 
					{
						iStartIndex = tempIndex;
						break;
					}
					if (strText [tempIndex] == '<') 
					{
						if (tempIndex != 0) 
						{
							iStartIndex = tempIndex -1;
						}
						else
						{
							iStartIndex = 0;
						}
						break;
					}
					tempIndex--;
				}
				if(iStartIndex == 0 || strText[iStartIndex] == ' ')
				{	
					break;
				}
			}
		}

	}

    // It is used to tell teext editors buttons if their tags can be UNDONE of not
    // false => a button should be interactable
    // true => a button should be disabled
    private void CanUndoBIU(string called)
    {
        // you can undo things probably only if they are such things that has two of there physical starting inside the mid text
        // There is a logic also in that that if there is a starting tag of a given kind
        // that starting tag doesn't have it's enditng the tag form its end to theend fo the test be underlined
        // iStart will be fated to "<b" and this thing</b>
        // IStartIndex + lenght - 1 for "</b>"
        bool startPart = false;
        bool endPart = false;
        var starts = strText.AllIndexesWithValue("<" + called + ">");
        var ends = strText.AllIndexesWithValue("</" + called + ">");
        int befCount = 0;
        int midCount = 0;
        int endCount = 0;
        int startCount = 0;
        if (starts.Count > 0)
        {
            foreach (int key in starts.Keys.Reverse())
            {
                if(key < iStartIndex)
                {
                    befCount++;
                }
                else 
                {
                    midCount++;
                }
            }
            foreach (int key in ends.Keys)
            {
                if (key > iEndIndex)
                {
                    startCount++;
                }
                else
                {
                    endCount++;
                }
            }
            if (befCount > endCount)
            {
                startPart = true;
            }
            if (midCount < startCount)
            {
                endPart = true;
            }
        }
        canUndoBIU = startPart && endPart;
    }

    // Check if any starting/closing tag is placed BEFORE selected text
    // don't look to many levels deep (only checks tags "opened" right before star/end of the selected text
    private bool HasCalledTag(string called) 
    {
        int checkStart = iStartIndex;
        var calledOpenTags = strText.AllIndexesWithValue(OpenTag(called));
        if (calledOpenTags.Count > 0)
        {
            while (checkStart > 0 && strText[checkStart-1] == '>')
            {
                int key = strText.LastIndexOf('<', checkStart - 1);
                if (calledOpenTags.ContainsKey(key))
                {
                    return true;
                }
                else
                {
                    checkStart = key;
                }
            }
        }
        return false;
    }
}
