/*
 * Names the game's scenes and screens; MainMenu is 0, Level1 is 1.
 */
using System;
using UnityEngine;

[System.Serializable]
public enum Level { MainMenu, Level1, Level2, Level3, Level4, Level5, LevelSelect, Options, Multiplayer, LoadingScreen, Leaderboards }
