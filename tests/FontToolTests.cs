/*
 * Runs the FontTool scene with the working directory set to the run's data path, and checks the
 * two files written there. One is a 256 by 80 PNG texture, the other a C# font class with 128
 * character entries. The texture must not exist after two frames, but must exist after a third.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

public class FontToolTests
{
	[Fact]
	public void CreateKWFontWritesTheFontClassAndItsTexture()
	{
		// The working directory is process-wide, so it is saved here and restored in finally for
		// the tests that run afterwards.
		string previous = Environment.CurrentDirectory;
		GameRun game = new GameRun("FontTool");
		Environment.CurrentDirectory = game.DataPath;
		try
		{
			game.Frames(2);
			Assert.False(File.Exists("KWFontArialbd.png"));
			game.Frames(1);
			byte[] png = File.ReadAllBytes("KWFontArialbd.png");
			// IHDR: width and height, big-endian, after the 8-byte signature and the chunk header.
			Assert.Equal(256, (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19]);
			Assert.Equal(80, (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23]);

			string text = File.ReadAllText("KWFontArialbd.cs");
			Assert.Contains("public class KWFontArialbd : KWFont", text);
			Assert.Contains(": base(fontTexture, 20)", text);
			Assert.Equal(128, Regex.Matches(text, @"new CharLocation\(").Count);
			// The entry for : starts a new row at x 0, y 20, right after the entry for 9 at x 240
			// on the first row.
			Assert.Contains("new CharLocation( 240, 0, 10),\t// 9\n            new CharLocation( 0, 20, 10),\t// :\n", text);
		}
		finally
		{
			Environment.CurrentDirectory = previous;
		}
	}
}
