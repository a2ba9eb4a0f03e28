/// <summary>
/// Popup kinds, which PopupList matches against each prefab's type.
/// </summary>
public enum PopupType
{
    PopupNone,
    PopupNotice
}
