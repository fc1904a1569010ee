using System;

/// <summary>
/// One info text of a theme, turned from a GameHub text by ButtonHandler.transformTextToInfo.
/// </summary>
[Serializable]
public class Info
{
    public int interestPoint;
    public string infoTTitle;
    public string infoTText;
    public int infoTSchType;
    public int infoTLang;
}
