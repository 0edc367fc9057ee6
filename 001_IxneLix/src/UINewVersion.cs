/*
 * Wires the btn_install child so that a click calls LuaHelper.UpdateApp.
 */
using UnityEngine;
using UnityEngine.UI;
using LuaFramework;

public class UINewVersion : MonoBehaviour {

    UnityEngine.UI.Button btnInstall;

    void Awake()
    {
        btnInstall = transform.Find("btn_install").GetComponent<Button>();
        btnInstall.onClick.AddListener(OnBtnInstall);
    }

    void OnBtnInstall()
    {
        LuaHelper.UpdateApp();
    }
}
