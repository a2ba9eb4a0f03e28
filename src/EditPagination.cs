/*
 * Rebuilds the pack and level dropdowns from EditManager and forwards dropdown selections back to
 * it. Options are added in list order, so a dropdown index equals the pack index in PackDataList
 * or the stage index in the current pack's list.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class EditPagination : MonoBehaviour
{
   
    public Dropdown PackDropdownMenu;
    public Dropdown LevelDropdownMenu;

    public Button ViewPrevButton;
    public Button ViewNextButton;

    public Button ViewPrevDoubleButton;
    public Button ViewNextDoubleButton;



    public void UpdatePaginationElement() {
        // Both lists are cleared first so each refresh replaces the options rather than appending
        // to them.
        PackDropdownMenu.options.Clear();
        LevelDropdownMenu.options.Clear();
        
        {
            List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();


            foreach (var item in EditManager.Instance.PackDataList)
            {
                options.Add(new Dropdown.OptionData(item.PackId));
            }
            PackDropdownMenu.AddOptions(options);

        }

        {
            List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();


            foreach (var item in EditManager.Instance.GetCurrentPack().stageList)
            {
                // Labels use each stage's level field, not its list position.
                options.Add(new Dropdown.OptionData(item.level.ToString()));
            }
            LevelDropdownMenu.AddOptions(options);

        }

    }

    public void OnValueChanged(Dropdown change) {
        EditManager.Instance.SetPack(change.value);
    }

    public void OnLevelValueChanged(Dropdown change)
    {
        EditManager.Instance.SetCurrentEditStage(change.value);
    }
}
