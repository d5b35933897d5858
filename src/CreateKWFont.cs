using UnityEngine;
using System.IO;

//最初に使う汎用フォントを作る
public class CreateKWFont : MonoBehaviour {

	// Renders the ASCII characters at the top left corner of the screen,
	// saves them to KWFont<FontName>.png, and writes a matching class
	// declaration to KWFont<FontName>.cs.  The texture size starts at 64x64
	// and grows until all characters fit.
	
	private const string asciiChar =
		"!\"#$%&'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_`abcdefghijklmnopqrstuvwxyz{|}~";

	public Font font;
	private bool created = false;
	private int count;
	private Texture2D tex;
	private int texWidth;
	private int texHeight;
	private int lineHeight;
	private GUIStyle style;
	private string fontname;

	void Start () {
		style = new GUIStyle();
		style.font = font;
		style.normal.textColor = new Color( 1, 1, 1, 1 );
		style.wordWrap = true;

		// Measure line height
		Vector2 textsize = style.CalcSize( new GUIContent( asciiChar ) );
		lineHeight = Mathf.RoundToInt( textsize.y );

		// Find a nice texture size by incrementally increasing the texture size
		// until all characters fit
		texWidth = 64;
		texHeight = 64;
		// Each miss either squares the texture (height raised to width) or doubles the width, so a
		// 64x64 start goes 128x64, 128x128, 256x128 and so on until the wrapped lines fit.
		while ( true )
		{
			int lines = 1;
			float width = 0;
			for ( int i = 0; i < asciiChar.Length; ++i )
			{
				string ch = asciiChar.Substring( i, 1 );
				textsize = style.CalcSize( new GUIContent( ch ) );
				
				// Characters are packed left to right and a new line starts when the next width
				// would pass texWidth; CreateKWFontClass must wrap by the same rule or the written
				// offsets stop matching the pixels.
				if ( width + textsize.x > texWidth )
				{
					lines++;
					width = textsize.x;
				}
				else
				{
					width += textsize.x;
				}
			}
			int height = lineHeight * lines;

			if ( height > texHeight )
			{
				// If our last try resulted in a height larger than our current width, then
				// make the texture square
				if ( texHeight < texWidth )
				{
					texHeight = texWidth;
				}
				else
				{
					texWidth *= 2;
				}

			}
			else
			{
				// All characters fit in this texture.  Store the number of rows and finish.
				texHeight = lines * lineHeight;
				break;
			}
		}
		
		// Create the texture
		string temp = font.name.Substring(0,1);
		temp = temp.ToUpper();
		fontname = temp + font.name.Substring(1);
		// The class text is built in Start, before any pixels are read back, using the same
		// measurements as the sizing loop.
		CreateKWFontClass();
		tex = new Texture2D( texWidth, texHeight, TextureFormat.ARGB32 , false );
	}
	
	void OnGUI()
	{
		// Draw all the characters
		GUI.Label( new Rect( 0, 0, texWidth, texHeight ), asciiChar, style );
	}
	
	void Update()
	{
		if ( !created )
		{
			// Wait 3 frames for everything to be drawn
			++count;
			// Reading back on the third frame leaves time for OnGUI to draw the label before the
			// pixels are copied.
			if ( count == 3 )
			{
				// Read back the rendering
				tex.ReadPixels( new Rect( 0, Screen.height-texHeight, texWidth, texHeight ), 0, 0 );
				CreateFontTexture();
				created = true;
			}
		}
	}
	
	void CreateFontTexture()
	{
		byte[] PNGDatas = tex.EncodeToPNG();
		
		string fileName = "KWFont"+fontname+".png";
		if ( fileName.Length != 0 )
		{
			// The file goes to the working directory and any file of the same name is overwritten.
			FileStream fileStream = new FileStream( fileName, FileMode.Create, FileAccess.Write );
			BinaryWriter binaryWriter = new BinaryWriter( fileStream );
			for ( int i = 0; i < PNGDatas.Length; ++i ) binaryWriter.Write( PNGDatas[i] );
			binaryWriter.Close();
		}
	}
	
	// Create a KWFont class for the texture we just created. 
	void CreateKWFontClass()
	{
		string className = "KWFont"+fontname;
		
		string classText = string.Empty;
		classText = classText + "using UnityEngine;\n";
		classText = classText + "using System.Collections;\n\n";
		classText = classText + "public class "+className+" : KWFont\n";
		classText = classText + "{\n";
		classText = classText + "    public "+className+"(Texture2D fontTexture)\n";
		classText = classText + "        : base(fontTexture, " + lineHeight.ToString() + ")\n";
		classText = classText + "    {\n";
		
		// The map has 128 entries indexed by character code: 127 from the loop plus one written
		// after it.
		classText = classText + "        asciiMap = new CharLocation[128]\n";
		classText = classText + "        {\n";
		
		float x = 0;
		int y = 0;
		
		string ch = asciiChar.Substring( 0, 1 );
		Vector2 textsize = style.CalcSize( new GUIContent( ch ) );
		int width = Mathf.RoundToInt( textsize.x );
		
		// Loop through all 127 ASCII characters
		int ci = 0;
		for ( int i = 0; i < 127; ++i )
		{
			// Do we have a character defined for this ASCII character?
			if ( ci >= asciiChar.Length || i < asciiChar[ci] )
			{
				// No character, so use the width of the first character
				classText = classText + "            new CharLocation( 0, 0, " + width.ToString() + " ),\n";
			}
			else
			{
				ch = asciiChar.Substring( ci, 1 );
				textsize = style.CalcSize( new GUIContent( ch ) );
				int charWidth = Mathf.RoundToInt( textsize.x );
				
				// The raw float width is compared and added to x, as in the sizing loop, so the
				// rounded x offsets follow the rendered positions.
				if ( x + textsize.x > texWidth )
				{
					x = 0;
					y += lineHeight;
				}
				
				classText = classText + "            new CharLocation( " + Mathf.RoundToInt( x ).ToString() + ", " + y.ToString() + ", " + charWidth.ToString() + "),\t// " + ch + "\n";
				x += textsize.x;
				++ci;
			}
		}
		
		// Final 128th character
		classText = classText + "            new CharLocation( 0, 0, " + width.ToString() + " )\n";
		classText = classText + "        };\n";
		classText = classText + "    }\n";
		classText = classText + "}\n";
		
		string fileName = className + ".cs";
		if ( fileName.Length != 0 )
		{
			FileStream fileStream = new FileStream( fileName, FileMode.Create, FileAccess.Write );
			BinaryWriter binaryWriter = new BinaryWriter( fileStream );
			// BinaryWriter writes each char in its default UTF-8 encoding, which for this ASCII
			// text is one byte per character.
			for ( int i = 0; i < classText.Length; ++i ) binaryWriter.Write( classText[i] );
			binaryWriter.Close();
		}
	}
}
