/*
 * Wraps a TextMesh's text to a width. Each character is measured once by setting the mesh to that
 * character alone and reading the renderer bounds, and the width is cached in _dict. Awake seeds
 * the cache with 'a' and space, and Start wraps the text to textWidth. Every measurement
 * overwrites the mesh text for a moment and restores it afterwards.
 */
using UnityEngine;
using System.Collections;
using System;

public class WordWrapper : MonoBehaviour
{
	public int textWidth = 100;
	private TextMesh _textMesh;
	private Hashtable _dict;
	private Renderer _renderer;

	
	void Awake()
	{
		TextSize(gameObject.GetComponent<TextMesh>());
	}
	
	void Start()
	{
		FitToWidth(textWidth);
	}
	
	public void FitToWidth( float wantedWidth )
	{
		string orig = _textMesh.text;
		_textMesh.text = string.Empty;
		// Splits on the literal backslash-n pair as typed in the text, not on real newlines. Each
		// piece is wrapped on its own and ends with a real newline.
		string[] words = orig.Split(new string[] { "\\n" }, StringSplitOptions.None);
		
		foreach (string word in words)
		{
			_textMesh.text += wrapLine( word, wantedWidth );
			_textMesh.text += "\n";
		}		
	}
	
	
	private string wrapLine( string s, float w )
	{
		// Returns the string unchanged when the width is zero or the string is empty.
		if (w == 0 || s.Length <= 0)
			return s;
		
		char c;
		char[] chars = s.ToCharArray();
		float charLength = 0;
		float wordLength = 0;
		float length = 0;
		string word = string.Empty;
		string line = string.Empty;
		// Saves the partly built text from FitToWidth, because measuring overwrites it.
		string origline = _textMesh.text;
		
		
		for ( int i = 0; i < chars.Length; i++)
		{
			c = chars[i];
			if (_dict.ContainsKey(c))
			{
				charLength = (float)_dict[c];
			}
			else
			{
				_textMesh.text = string.Empty + c;
				charLength = _renderer.bounds.size.x;
				_dict.Add( c, charLength );
			}
			
			// A word ends at a space or the last character. Each new word starts with its leading
			// space, so that space can turn into the line break.
			if ( c == ' ' || i == chars.Length - 1)
			{
				if( c != ' ' )
				{
					word += c.ToString();
					wordLength += charLength;
				}
				
				// Example with each letter 2 wide and space 1: for "ab cd", "ab" ends at length 4
				// and " cd" is 5 wide. With w=10, 4+5<10 keeps one line. With w=8 the result is
				// "ab\ncd" and length restarts at 5.
				if ( length + wordLength < w )
				{
					length += wordLength;
					line += word;
				}
				else
				{
					length = wordLength;
					line += word.Replace(" ", "\n");
				}
				
				word = string.Empty;
				wordLength = 0;
			}
			
			word += c.ToString();
			wordLength += charLength;			
		}
		
		_textMesh.text = origline;
		return line;
	}
	
	private void TextSize( TextMesh tm )
	{
		_textMesh = tm;
		_renderer = tm.GetComponent<Renderer>();
		_dict = new Hashtable();
		
		GetSpace();
	}
	
	private void GetSpace()
	{
		string x = _textMesh.text;
		_textMesh.text = "a";
		float a = _renderer.bounds.size.x;
	
		_textMesh.text = "a a";
		// The space width is the width of "a a" minus two widths of "a", so any spacing around it
		// is included.
		float w = _renderer.bounds.size.x - (2*a);
		_dict.Add( ' ',w );
		_dict.Add( 'a', a );
		_textMesh.text = x;
	}
	
	
	public float GetTextWidth(string s)
	{
		char[] cs = s.ToCharArray();
		float totalWidth = 0;
		char currentChar;
		string orig = _textMesh.text;
		
		for(int x = 0;x < cs.Length;++x)
		{
			currentChar = cs[x];
			
			if(_dict.ContainsKey(currentChar))
			{
				totalWidth += (float)_dict[currentChar];
			}
			else
			{
				_textMesh.text = string.Empty + currentChar;
				float size = _renderer.bounds.size.x;
				_dict.Add(currentChar,size);
				totalWidth += size;
			}
		}
		
		_textMesh.text = orig;
		return totalWidth;
	}
	
	public float width
	{
		get
		{
			// Measured from cached character widths, so it does not depend on the current bounds.
			return GetTextWidth(_textMesh.text);
	
		}
	}
	
	
	
	public float height
	{
		get
		{
			// The renderer's bounds height for the text as currently shown.
			return _renderer.bounds.size.y;
		}
	}
}
