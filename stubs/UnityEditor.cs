// Stand-in for the Unity editor (UnityEditor): empty, so that `using UnityEditor;` compiles as it is.
namespace UnityEditor
{
    internal static class EditorNamespace
    {
    }
}
