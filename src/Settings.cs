/*
 * Serializable user preferences: sound, music and notifications default to on, and the language
 * defaults to the game's default localization.
 */
using System;
using UnityEngine;

[Serializable]
public class Settings
{
    public bool Sounds = true;
    public bool Music = true;
    public bool Notifications = true;
    public string Language = GameEngine.GetDefaultLocalization();
}
