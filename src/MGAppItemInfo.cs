/*
 * Value struct bundling an icon sprite with name, description and pack strings.
 */
using UnityEngine;

public struct MGAppItemInfo
{
	public Sprite	spriteIcon;
	public string	strName;
	public string	strDescription;
	public string	strPack;
}
