/*
 * Holds static strings for the application identifier and the built game's name.
 */
using UnityEngine;

public class GameDefine
{
    //https://docs.unity3d.com/ScriptReference/Application-identifier.html
    public static string bundleName = "com.evrovel.base.project";
    //build된 게임 이름
    public static string buildName = "BaseProject";
}
