/*
 * Scene script for the title scene, using only SceneClass behaviour.
 */
using UnityEngine;

public class SceneTitle : SceneClass
{
}
