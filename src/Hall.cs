/*
 * Handles the hall screen buttons: BACK hides all panels and then opens the menu, and
 * MyRecord_Update forwards to the record view.
 */
using UnityEngine;

public class HALL : MonoBehaviour 
{
    public MainUI _main;
    public MyRecord myrecord;
    public HALL_LIST hall_list;

    public void BACK()
    {
        _main.OnAllHide();
        _main.OnMenu();
    }

    public void MyRecord_Update()
    {
        myrecord.Update_MyRecord();
    }
}
