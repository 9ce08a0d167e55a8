/*
 * Switches between two objects from a Toggle on the same GameObject: when on, Menu shows and Panel
 * hides; when off, the reverse.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwitchPanels : MonoBehaviour
{
    public GameObject Menu;
    public GameObject Panel;

    private void Awake()
    {
        Toggle toggle = GetComponent<Toggle>();
        toggle.onValueChanged.AddListener(OnToggleClick);
    }

    public void OnToggleClick(bool isActive)
    {
        Menu.SetActive(isActive);
        Panel.SetActive(!isActive);
    }
}
