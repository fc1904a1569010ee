using UnityEngine;

/// <summary>
/// The theme of a minimap indicator, so SettingsController can colour it by theme state.
/// </summary>
public class IpId : MonoBehaviour
{
    public int theme;
}
