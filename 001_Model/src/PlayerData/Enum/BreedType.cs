/*
 * Lists cat breeds as a color crossed with suffixes that reuse PersonalityKind member names,
 * numbered implicitly from 0 to 28.
 */
using System;

namespace Model.PlayerData.Enum
{
	public enum BreedType
	{
		Cat_White_Normal,
		Cat_White_Dashing,
		Cat_White_Serious,
		Cat_White_Jaunty,
		Cat_White_Blonde,
		Cat_White_Merry,
		Cat_White_Fool,
		Cat_White_Genius,
		Cat_White_Freedom,
		Cat_Yellow_Normal,
		Cat_Yellow_Dashing,
		Cat_Yellow_Serious,
		Cat_Yellow_Jaunty,
		Cat_Yellow_Blonde,
		Cat_Yellow_Merry,
		Cat_Yellow_Fool,
		Cat_Yellow_Genius,
		Cat_Yellow_Freedom,
		Cat_Cyan_Normal,
		Cat_Cyan_Dashing,
		Cat_Cyan_Serious,
		Cat_Cyan_Jaunty,
		Cat_Cyan_Blonde,
		Cat_Cyan_Merry,
		Cat_Cyan_Fool,
		Cat_Cyan_Genius,
		Cat_Cyan_Freedom,
		/// <summary>
		/// Cat_Black is 27 and has no suffix; a member inserted above would shift every later value
		/// by one.
		/// </summary>
		Cat_Black,
		Cat_Black_Genius,
	}
}
