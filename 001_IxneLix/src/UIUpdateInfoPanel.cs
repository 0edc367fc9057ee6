/*
 * Drives the update and install screen, which has a progress slider with a "done/total" label, an
 * accumulating notice text and a tip line. While enabled, it subscribes to UpdateController for
 * progress strings and control-state events. Those events switch tips, reset the slider to follow
 * scene loading, or spawn the new-version panel once. SetTips must run before any install event,
 * because the tip methods read the data it stores.
 */
using UnityEngine;
using UnityEngine.UI;
using System; 
using IxneLix.Common.Utility;
using IxneLix.Common.Resource;

public class UIUpdateInfoPanel : MonoBehaviour {

	private Slider m_Slider = null;
	private Text m_SliderText = null;
	private Text m_NoticeText = null;
	private bool _startProcess = false;
	

	private UpdateController.UpdateControlState m_MsgBoxState = UpdateController.UpdateControlState.CC_None;
	private Text m_tip = null;
	/// <summary>
	/// When true, notices accumulate one per line; when false, each notice replaces the previous
	/// one.
	/// </summary>
	public bool isshowall = true;
	private UpdateLocalizationData _updateTextInfo;

	/// <summary>
	/// Ensures the new-version panel is created at most once, even when upgrade events repeat.
	/// </summary>
	private bool isShowInstallPanel = false;

	void Awake() {
		Transform tf = this.gameObject.transform.Find ("Image/Background/ShowText");
		if (tf != null) {
			m_NoticeText = tf.gameObject.GetComponent<Text> ();
		}
		tf = this.gameObject.transform.Find ("Slider");
		if (tf != null) {
			m_Slider = tf.gameObject.GetComponent<Slider> ();
			tf = tf.Find ("Text");
			if (tf != null) {
				m_SliderText = tf.gameObject.GetComponent<Text> ();
			}
		}
		// Unlike the lookups above, this one has no null check, so the Image/Tip child must exist.
		m_tip= transform.Find ("Image/Tip").GetComponent<Text> ();

	} 
	/// <summary>
	/// Tip slot 0 is shown at start, slot 1 during install, and slots 2 onward form the random pool
	/// shown after install.
	/// </summary>
	public void SetTips(UpdateLocalizationMgr updateDataMgr)
	{
		_updateTextInfo = updateDataMgr.GetData ();
		if (_updateTextInfo.texts.Count > 0) {
			m_tip.text = _updateTextInfo.texts [0];
		}
	}
	void ShowInstallTips()
	{
		if (_updateTextInfo.texts.Count > 1) {
			m_tip.text = _updateTextInfo.texts [1];
		}
	}

	void ShowRandomTips()
	{
		if (_updateTextInfo.texts.Count > 2) {
			System.Random ran = new System.Random();
			// Next's upper bound is exclusive, so with 5 texts i is 2, 3 or 4 and the first two
			// slots never come up.
			int i = ran.Next(2, _updateTextInfo.texts.Count);
			m_tip.text = _updateTextInfo.texts [i];
		}
	}

	void OnDestroy() {
		m_Slider = null;
		m_SliderText = null;
		m_NoticeText = null;
	}

	void OnEnable() {
		AddDelegate();
	} 

	void OnDisable() {
		RemoveDelegate();
	}

	/// <summary>
	/// Tracking starts only on CC_UpdateEnd with the asset-bundle loader, and then uses the 0–1
	/// range that case sets.
	/// </summary>
	void Update () {
		if (_startProcess) {
			m_Slider.value = MonoBehaviourSingle<SceneResMgr>.GetInstance().progress;
		}
	}

	/// <summary>
	/// Stops tracking first, so Update does not overwrite the full value on the next frame.
	/// </summary>
	public void SetSliderMax(){
		_startProcess = false;
		m_Slider.value = m_Slider.maxValue;
	}

	void AddDelegate() {
		UpdateController.instance.AddDownLoadProcessDelegate(new UpdateController.DownLoadProcess(DownLoadProcess));
		UpdateController.instance.AddCtrlDelegate(new UpdateController.UpdateCtrlDelegate(UpdateCtrlDelegate));
	}

	/// <summary>
	/// Removing freshly built delegates works because delegate equality compares target and method,
	/// not instance identity.
	/// </summary>
	void RemoveDelegate() {
		UpdateController.instance.RemoveDownLoadProcessDelegate(new UpdateController.DownLoadProcess(DownLoadProcess));
		UpdateController.instance.RemoveCtrlDelegate (new UpdateController.UpdateCtrlDelegate (UpdateCtrlDelegate));
	}

	public void MessageLoadProcess(string param) {
		if (string.IsNullOrEmpty (param))
			return;	
		if (isshowall) {
			m_NoticeText.text = m_NoticeText.text + param +"\n";
		}else {
			m_NoticeText.text = param;
		}
	}

	/// <summary>
	/// Expects "done:total". For example, "3:40" gives the label 3/40, max 40 and value 3; fields
	/// after the second are ignored, and non-numeric parts make Convert.ToInt32 throw.
	/// </summary>
	public void DownLoadProcess(string param) {
		if (string.IsNullOrEmpty(param))
			return;
		string[] pStr = param.Split(':');
		if (pStr.Length < 2)
			return;
		m_SliderText.text = string.Format("{0}/{1}",pStr[0],pStr[1]);
		m_Slider.minValue = 0;
		m_Slider.maxValue = Convert.ToInt32(pStr[1]);
        m_Slider.value = Convert.ToInt32(pStr[0]);
	}

	public void UpdateCtrlDelegate( UpdateController.UpdateControlState stateCode,int errCode,string otherInfo ) {
		switch (stateCode) {
		case UpdateController.UpdateControlState.CC_Install:
			ShowInstallTips();
			break;
		case UpdateController.UpdateControlState.CC_InstallEnd:
			ShowRandomTips();
			break;
		case UpdateController.UpdateControlState.CC_UpdateEnd:
			m_SliderText.gameObject.SetActive(false);
			m_Slider.minValue = 0;
			m_Slider.maxValue=1;
			m_Slider.value = 0;
			if(ResourcesSetting.LoaderType == ELoaderType.LoaderType_AssetBundle)
			{
				_startProcess = true;
			}
			break;
		case UpdateController.UpdateControlState.CC_ForceUpgrade:
		case UpdateController.UpdateControlState.CC_CanUpgrade:
            // Both upgrade states share this path, and the flag limits it to one panel per
            // component lifetime.
            if (isShowInstallPanel) return;
            isShowInstallPanel = true;
            UnityEngine.Object panel = UnityEngine.Resources.Load("Update/UINewVersionPanel");
            if (panel == null)
            {
                Debug.LogError("UINewVersionPanel == null");
            }
            GameObject go = UnityEngine.Object.Instantiate(panel) as GameObject;
            InitPanel(go);

            break;
		default:
			break;
		}
	}

    /// <summary>
    /// Parents the panel under Canvas0 and zeroes its offsets so a stretched panel fills the
    /// canvas. Without Canvas0 or a RectTransform, the instance stays where Instantiate put it.
    /// </summary>
    private void InitPanel(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        GameObject root = GameObject.Find("Canvas0");
        if (root == null)
        {
            return;
        }
        RectTransform rt = obj.GetComponent<RectTransform>();
        if (rt != null)
        {
            rt.SetParent(root.transform);
            rt.offsetMax = Vector2.zero;
            rt.offsetMin = Vector2.zero;
            rt.localPosition = Vector3.zero;
            rt.localScale = Vector3.one;
            rt.localRotation = Quaternion.identity;
        }
    }
}
