/*
 * Scene script for the game scene, with no behaviour of its own yet.
 */
using UnityEngine;

public class SceneGame : SceneClass
{
    protected void Start()
    {
    }
}
