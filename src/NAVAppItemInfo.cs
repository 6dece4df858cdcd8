/*
 * Value struct pairing one sprite with name and pack strings, without description.
 */
using UnityEngine;

public struct NAVAppItemInfo
{
	public Sprite	spriteSS;
	public string	strName;
	public string	strPack;
}
