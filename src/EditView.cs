/*
 * A MonoBehaviour holding a single private, parameterless OnUpdateView method.
 */
using UnityEngine;

using UnityEngine.UI;

public class EditView : MonoBehaviour
{

    private void OnUpdateView() {
    }
}
