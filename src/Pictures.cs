/*
 * Holds lists of sprites and theme numbers that are set in the Inspector; its Start and Update do
 * nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pictures : MonoBehaviour
{
    public List<Sprite> pic;
    public List<int> theme;

    void Start()
    {

    }

    void Update()
    {


    }
}
