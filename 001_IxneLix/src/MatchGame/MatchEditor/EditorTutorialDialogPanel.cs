/*
 * Edits the dialog settings of the tutorial step currently selected in EditorTutorialMgr. Start
 * looks up each control by child path, subscribes a handler to every field, then calls InitData.
 * InitData binds dialog_data to the selected step's dialog object, creating and attaching one when
 * the step has none, and copies its values into the controls. Each handler writes straight into
 * that shared object when editing ends, so the step sees edits at once. Closing only hides the
 * panel through EditorUIMgr and copies nothing back.
 */
using System;
using IxneLix.Common.Config;
using UnityEngine;
using UnityEngine.UI;

namespace MatchGame.MatchEditor
{
    public class EditorTutorialDialogPanel : UIBase
    {
        #region variable
        Button close_btn;
        InputField duration;
        InputField texture;
        InputField dialog;
        InputField pos_x;
        InputField pos_y;
        InputField scale_x;
        InputField scale_y;
        InputField text_size;
        InputField avatar_path;
        InputField avatar_scale;
        InputField avatar_x;
        InputField avatar_y;
        InputField dialog_pic;
        Toggle small_arrow;

        /// <summary>
        /// Null until Start has run. After InitData it is the same instance as the selected step's
        /// dialog, so writing a field here is how edits reach the step.
        /// </summary>
        PBTutorialDialog dialog_data;
        #endregion

        #region life cycle
        private void Start()
        {
            // Child paths must match the panel prefab. Transform.Find returns null for a missing
            // path, and the GetComponent call chained onto it then throws.
            close_btn = transform.Find("bg/close_btn").GetComponent<Button>();
            close_btn.onClick.AddListener(() =>
            {
                SingletonBase<EditorUIMgr>.GetInstance().HideUI(this.name, false, false);
            });

            duration = transform.Find("bg/content/Duration/input").GetComponent<InputField>();
            texture = transform.Find("bg/content/Texture/Input").GetComponent<InputField>();
            dialog = transform.Find("bg/content/Dialog/input").GetComponent<InputField>();
            pos_x = transform.Find("bg/content/Pos/pos_x/input").GetComponent<InputField>();
            pos_y = transform.Find("bg/content/Pos/pos_y/input").GetComponent<InputField>();
            scale_x = transform.Find("bg/content/Scale/scale_x/input").GetComponent<InputField>();
            scale_y = transform.Find("bg/content/Scale/scale_y/input").GetComponent<InputField>();
            dialog_pic = transform.Find("bg/content/pic/Input").GetComponent<InputField>();
            text_size = transform.Find("bg/content/size/input").GetComponent<InputField>();
            avatar_scale = transform.Find("bg/content/avatar/avatar_value/scale/input").GetComponent<InputField>();
            avatar_x = transform.Find("bg/content/avatar/avatar_value/pos_x/input").GetComponent<InputField>();
            avatar_y = transform.Find("bg/content/avatar/avatar_value/pos_y/input").GetComponent<InputField>();
            avatar_path = transform.Find("bg/content/avatar/avatar_path").GetComponent<InputField>();
            small_arrow = transform.Find("bg/content/small_arrow/Toggle").GetComponent<Toggle>();

            // Handlers are attached before InitData fills the fields. onEndEdit fires only when
            // the user finishes editing, so setting text in InitData does not call them.
            duration.onEndEdit.AddListener(OnDurationInput);
            texture.onEndEdit.AddListener(OnTextureInput);
            dialog_pic.onEndEdit.AddListener(OnDialogpicInput);
            dialog.onEndEdit.AddListener(OnDialogInput);
            // The trailing number picks the axis in OnPosInput and OnScaleInput: 0 for x, 1 for y.
            pos_x.onEndEdit.AddListener((value) => { OnPosInput(value, 0); });
            pos_y.onEndEdit.AddListener((value) => { OnPosInput(value, 1); });
            scale_x.onEndEdit.AddListener((value) => { OnScaleInput(value, 0); });
            scale_y.onEndEdit.AddListener((value) => { OnScaleInput(value, 1); });
            text_size.onEndEdit.AddListener(OnTextWidthInput);
            // OnAvatarValueInput uses 0 for the avatar scale, 1 for its x and 2 for its y.
            avatar_scale.onEndEdit.AddListener((value) => { OnAvatarValueInput(value, 0); });
            avatar_x.onEndEdit.AddListener((value) => { OnAvatarValueInput(value, 1); });
            avatar_y.onEndEdit.AddListener((value) => { OnAvatarValueInput(value, 2); });
            avatar_path.onEndEdit.AddListener(OnAvatarPathInput);
            small_arrow.onValueChanged.AddListener(OnArrowValueChange);

            // Runs only from Start, which Unity calls once per component, so the binding to the
            // selected step is taken once for this panel's lifetime.
            InitData();
        }

        private void OnDurationInput(string value)
        {
            // A value that does not parse as an int, such as "1.5" or an empty field, leaves
            // duration unchanged.
            if (int.TryParse(value, out int v)) dialog_data.duration = v;
        }
        private void OnTextureInput(string value)
        {
            dialog_data.texture = value;
        }
        private void OnDialogInput(string value)
        {
            dialog_data.text = value;
        }
        private void OnPosInput(string value, int pos)
        {
            // Any pos other than 0 or 1 changes nothing.
            if (0 == pos)
            {
                if (int.TryParse(value, out int v)) dialog_data.x = v;
            }
            else if (1 == pos)
            {
                if (int.TryParse(value, out int v)) dialog_data.y = v;
            }
        }
        private void OnScaleInput(string value, int pos)
        {
            if (0 == pos)
            {
                // float.TryParse reads with the current culture's number format. A failed parse
                // keeps the previous scale.
                if (float.TryParse(value, out float v)) dialog_data.scale_x = v;
            }
            else if (1 == pos)
            {
                if (float.TryParse(value, out float v)) dialog_data.scale_y = v;
            }
        }
        private void OnTextWidthInput(string value)
        {
            if (int.TryParse(value, out int v)) dialog_data.text_width = v;
        }
        private void OnAvatarValueInput(string value, int type)
        {
            // Avatar scale is a float while the offsets are ints. So "0.5" is accepted for type 0
            // but rejected for types 1 and 2, and any other type changes nothing.
            switch (type)
            {
                case 0:
                    if (float.TryParse(value, out float s)) dialog_data.avatar_scale = s;
                    break;
                case 1:
                    if (int.TryParse(value, out int ax)) dialog_data.avatar_x = ax;
                    break;
                case 2:
                    if (int.TryParse(value, out int ay)) dialog_data.avatar_y = ay;
                    break;
            }
        }
        private void OnAvatarPathInput(string value)
        {
            dialog_data.avatar = value;
        }
        private void OnArrowValueChange(bool value)
        {
            dialog_data.small_arrow = value;
        }
        private void OnDialogpicInput(string value)
        {
            dialog_data.picture = value;
            Debug.LogError(dialog_data.picture);
        }
        // 初始化数据
        private void InitData()
        {
            // cur_select_step must already be set in EditorTutorialMgr before this panel starts.
            dialog_data = SingletonBase<EditorTutorialMgr>.GetInstance().cur_select_step.dialog;
            if (null == dialog_data)
            {
                // The new object is attached to the step so that the shared-reference rule holds.
                // As a result, a step without a dialog gains one as soon as the panel opens, even
                // if nothing is edited.
                dialog_data = new PBTutorialDialog();
                SingletonBase<EditorTutorialMgr>.GetInstance().cur_select_step.dialog = dialog_data;
            }

            duration.text = dialog_data.duration.ToString();
            texture.text = dialog_data.texture;
            pos_x.text = dialog_data.x.ToString();
            pos_y.text = dialog_data.y.ToString();
            scale_x.text = dialog_data.scale_x.ToString();
            scale_y.text = dialog_data.scale_y.ToString();
            dialog.text = dialog_data.text;
            text_size.text = dialog_data.text_width.ToString();
            avatar_path.text = dialog_data.avatar;
            avatar_scale.text = dialog_data.avatar_scale.ToString();
            avatar_x.text = dialog_data.avatar_x.ToString();
            avatar_y.text = dialog_data.avatar_y.ToString();
            // Setting isOn raises onValueChanged when the value differs, which only writes the
            // same value back into dialog_data.
            small_arrow.isOn = dialog_data.small_arrow;
            dialog_pic.text = dialog_data.picture;
        }
        #endregion

        #region property
        #endregion

        #region constructor
        #endregion
    }
}
