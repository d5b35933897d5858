/*
 * Gives the bold Arial bitmap font its glyph table. The constructor passes a line height of 45 to
 * KWFont and fills asciiMap with one CharLocation for each ASCII code from 0 to 127. Glyphs sit in
 * five rows of a 512-wide texture, each row 45 pixels below the last. Within a row, each glyph's x
 * is the previous glyph's x plus that glyph's width. Scenes.FontTexture pairs a blank 512x225
 * texture with this table, and Commands.Glyph reads the table back to turn drawn texture
 * coordinates into characters. The 128 entries must stay in code order, because Commands.Glyph
 * indexes asciiMap by character code.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Scenes.FontTexture makes one of these for each font texture name, so the yellow and white
/// textures each get their own table object with identical positions.
/// </summary>
public class KWFontarialbd : KWFont
{
    /// <summary>
    /// The 45 is both the row pitch of the table and the height of every glyph. Commands.Glyph
    /// subtracts it from a glyph's bottom edge, measured down from the texture's top, to get the
    /// glyph's top. Example for 'A', stored at (131, 45, 28) on a 512x225 texture: texture
    /// coordinates x 131/512, y 0.6 and width 28/512 give x 131, y (1 - 0.6) * 225 - 45 = 45 and
    /// width 28. These match only index 65 in the scan.
    /// </summary>
    public KWFontarialbd(Texture2D fontTexture)
        : base(fontTexture, 45)
    {
        // Codes 0 to 32 and 127 hold the same location as '!' (0, 0, 13). Commands.Glyph scans
        // only codes 33 to 126, so a drawn '!' reads back as '!' and never as a control code.
        // Every row ends inside the 512-pixel width: row 3 reaches furthest, with '|' at 498 plus
        // width 11 ending at 509. The last row holds only '}' and '~', which sit at y 180 and fill
        // the texture's height of 225 exactly.
        asciiMap = new CharLocation[128]
        {
            new CharLocation( 0, 0, 13 ),
            new CharLocation( 0, 0, 13 ),
            new CharLocation( 0, 0, 13 ),
            new CharLocation( 0, 0, 13 ),
            new CharLocation( 0, 0, 13 ),
            new CharLocation( 0, 0, 13 ),
            new CharLocation( 0, 0, 13 ),
            new CharLocation( 0, 0, 13 ),
            new CharLocation( 0, 0, 13 ),
            new CharLocation( 0, 0, 13 ),
            new CharLocation( 0, 0, 13 ),
            new CharLocation( 0, 0, 13 ),
            new CharLocation( 0, 0, 13 ),
            new CharLocation( 0, 0, 13 ),
            new CharLocation( 0, 0, 13 ),
            new CharLocation( 0, 0, 13 ),
            new CharLocation( 0, 0, 13 ),
            new CharLocation( 0, 0, 13 ),
            new CharLocation( 0, 0, 13 ),
            new CharLocation( 0, 0, 13 ),
            new CharLocation( 0, 0, 13 ),
            new CharLocation( 0, 0, 13 ),
            new CharLocation( 0, 0, 13 ),
            new CharLocation( 0, 0, 13 ),
            new CharLocation( 0, 0, 13 ),
            new CharLocation( 0, 0, 13 ),
            new CharLocation( 0, 0, 13 ),
            new CharLocation( 0, 0, 13 ),
            new CharLocation( 0, 0, 13 ),
            new CharLocation( 0, 0, 13 ),
            new CharLocation( 0, 0, 13 ),
            new CharLocation( 0, 0, 13 ),
            new CharLocation( 0, 0, 13 ),
            new CharLocation( 0, 0, 13),	// !
            new CharLocation( 13, 0, 18),	// "
            new CharLocation( 31, 0, 22),	// #
            new CharLocation( 53, 0, 22),	// $
            new CharLocation( 75, 0, 35),	// %
            new CharLocation( 110, 0, 28),	// &
            new CharLocation( 138, 0, 9),	// '
            new CharLocation( 147, 0, 13),	// (
            new CharLocation( 160, 0, 13),	// )
            new CharLocation( 173, 0, 15),	// *
            new CharLocation( 188, 0, 23),	// +
            new CharLocation( 211, 0, 11),	// ,
            new CharLocation( 222, 0, 13),	// -
            new CharLocation( 235, 0, 11),	// .
            new CharLocation( 246, 0, 11),	// /
            new CharLocation( 257, 0, 22),	// 0
            new CharLocation( 279, 0, 22),	// 1
            new CharLocation( 301, 0, 22),	// 2
            new CharLocation( 323, 0, 22),	// 3
            new CharLocation( 345, 0, 22),	// 4
            new CharLocation( 367, 0, 22),	// 5
            new CharLocation( 389, 0, 22),	// 6
            new CharLocation( 411, 0, 22),	// 7
            new CharLocation( 433, 0, 22),	// 8
            new CharLocation( 455, 0, 22),	// 9
            new CharLocation( 477, 0, 13),	// :
            new CharLocation( 490, 0, 13),	// ;
            new CharLocation( 0, 45, 23),	// <
            new CharLocation( 23, 45, 23),	// =
            new CharLocation( 46, 45, 23),	// >
            new CharLocation( 69, 45, 24),	// ?
            new CharLocation( 93, 45, 38),	// @
            new CharLocation( 131, 45, 28),	// A
            new CharLocation( 159, 45, 28),	// B
            new CharLocation( 187, 45, 28),	// C
            new CharLocation( 215, 45, 28),	// D
            new CharLocation( 243, 45, 26),	// E
            new CharLocation( 269, 45, 24),	// F
            new CharLocation( 293, 45, 30),	// G
            new CharLocation( 323, 45, 28),	// H
            new CharLocation( 351, 45, 11),	// I
            new CharLocation( 362, 45, 22),	// J
            new CharLocation( 384, 45, 28),	// K
            new CharLocation( 412, 45, 24),	// L
            new CharLocation( 436, 45, 32),	// M
            new CharLocation( 468, 45, 28),	// N
            new CharLocation( 0, 90, 30),	// O
            new CharLocation( 30, 90, 26),	// P
            new CharLocation( 56, 90, 30),	// Q
            new CharLocation( 86, 90, 28),	// R
            new CharLocation( 114, 90, 26),	// S
            new CharLocation( 140, 90, 24),	// T
            new CharLocation( 164, 90, 28),	// U
            new CharLocation( 192, 90, 26),	// V
            new CharLocation( 218, 90, 37),	// W
            new CharLocation( 255, 90, 26),	// X
            new CharLocation( 281, 90, 26),	// Y
            new CharLocation( 307, 90, 24),	// Z
            new CharLocation( 331, 90, 13),	// [
            new CharLocation( 344, 90, 11),	// \
            new CharLocation( 355, 90, 13),	// ]
            new CharLocation( 368, 90, 23),	// ^
            new CharLocation( 391, 90, 22),	// _
            new CharLocation( 413, 90, 13),	// `
            new CharLocation( 426, 90, 22),	// a
            new CharLocation( 448, 90, 24),	// b
            new CharLocation( 472, 90, 22),	// c
            new CharLocation( 0, 135, 24),	// d
            new CharLocation( 24, 135, 22),	// e
            new CharLocation( 46, 135, 13),	// f
            new CharLocation( 59, 135, 24),	// g
            new CharLocation( 83, 135, 24),	// h
            new CharLocation( 107, 135, 11),	// i
            new CharLocation( 118, 135, 11),	// j
            new CharLocation( 129, 135, 22),	// k
            new CharLocation( 151, 135, 11),	// l
            new CharLocation( 162, 135, 35),	// m
            new CharLocation( 197, 135, 24),	// n
            new CharLocation( 221, 135, 24),	// o
            new CharLocation( 245, 135, 24),	// p
            new CharLocation( 269, 135, 24),	// q
            new CharLocation( 293, 135, 15),	// r
            new CharLocation( 308, 135, 22),	// s
            new CharLocation( 330, 135, 13),	// t
            new CharLocation( 343, 135, 24),	// u
            new CharLocation( 367, 135, 22),	// v
            new CharLocation( 389, 135, 30),	// w
            new CharLocation( 419, 135, 22),	// x
            new CharLocation( 441, 135, 22),	// y
            new CharLocation( 463, 135, 20),	// z
            new CharLocation( 483, 135, 15),	// {
            new CharLocation( 498, 135, 11),	// |
            new CharLocation( 0, 180, 15),	// }
            new CharLocation( 15, 180, 23),	// ~
            new CharLocation( 0, 0, 13 )
        };
    }
}
