/*
 * Lists eight screens or game states, MainMenu through Pause, valued from zero.
 */
using UnityEngine;

public enum ShowAdsMenu
{
	MainMenu,
	Map,
	WorldSelect,
	Gameplay,
	Win,
	Lose,
	UpLevel,
	Pause,
};
