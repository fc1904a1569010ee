/*
 * Declares data shapes for localized texts: GameDictionary holds two fields, el and en, and
 * Language holds one public string per text key used by the interface.
 */
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

/// <summary>
/// Marked serializable so Unity's serializer can read and write its fields.
/// </summary>
[System.Serializable]
public class GameDictionary
{
    public El el;
    public En en;
}

/// <summary>
/// Every field is a public string that stays null until something assigns it.
/// </summary>
public class Language
{
    public string title;
    public string exit;
    public string register;
    public string login;
    public string guest;
    public string credits;
    public string h1;
    public string h2;
    public string h3;
    public string h4;
    public string h5;
    public string h6;
    public string melbetix;
    public string tordetro;
    public string alriren;
    public string cydatix;
    public string filologos1;
    public string filologos2;
    public string click2continue;
    public string score;
    public string returnGenB;
    public string returnB;
    public string movement;
    public string font;
    public string slow;
    public string fast;
    public string normal;
    public string large;
    public string small;
    public string medium;
    public string fontb;
    public string help;
    public string colorB;
    public string speedB;
    public string creditsB;
    public string color;
    public string shadows;
    public string brightness;
    public string fov;
    public string fsize;
    public string fontColor;
    public string speedtext;
    public string run;
    public string mousespeed;
    public string fullcolors;
    public string grayscale;
    public string black;
    public string white;
    public string red;
    public string yellow;
    public string green;
    public string blue;
    /// <summary>
    /// Four texts for login failures, next to each other.
    /// </summary>
    public string invalidpass;
    public string insufficient;
    public string invaliduser;
    public string terriblywrong;
    public string fullmaptext;
    public string artifactcountertitle;
    public string artifactmiddle;
    public string loadingtext;
    public string readyloginm;
    public string readyloginf;
}
