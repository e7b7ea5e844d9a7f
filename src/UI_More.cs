using UnityEngine;

/// <summary>
/// Opens another game's store page.
/// </summary>
public class UI_More : MonoBehaviour
{
    public void GoToApp(string packname)
    {
        Application.OpenURL("market://details?id=" + packname);
    }
}
