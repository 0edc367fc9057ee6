/*
 * Edits the current level's tutorial data in the editor. Level_Tutorial and RestTutorialData pull
 * the tutorial from the level data manager's current level, and WriteTutorialData stores one back
 * there. SetCurSelect records which tutorial element is being edited: a cell, a kitefly start or
 * target, a step, or an arrow. SetChooseCoord then writes a picked board coordinate into that
 * element and returns the editor to the normal state.
 */
using IxneLix.Common.Config;

namespace MatchGame.MatchEditor
{
    public class EditorTutorialMgr : SingletonBase<EditorTutorialMgr>
    {
        private ETutorialStepSelectType cur_select_type;
        private PBTutorial level_tutorial;

        //当前引导单方块
        private PBTutorialKiteFly cur_select_kitefly;

        //当前点击的方块
        private PBTutorialCells cur_select_cell;

        //当前点击的箭头
        public PBTutorialArrows cur_select_arrow;

        //当前步骤
        public PBTutorialSteps cur_select_step;

        #region 数据管理

        /// <summary>
        /// Reads the tutorial again on every access and overwrites the cached field, so it gives
        /// null when the level has no tutorial.
        /// </summary>
        public PBTutorial Level_Tutorial
        {
            get
            {
                level_tutorial = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.tutorial;
                
                return level_tutorial;
            }
        }

        /// <summary>
        /// 将数据转为pb数据写入
        /// </summary>
        /// <param name="pb_data"></param>
        public void WriteTutorialData(PBTutorial pb_data)
        {
            if (level_tutorial == null)
                level_tutorial = new PBTutorial();

            // A null argument clears the level's tutorial, and the cached field stays as set just
            // above.
            if (pb_data == null)
            {
                SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.tutorial = null;
                return;
            }

            level_tutorial = pb_data;

            SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.tutorial = level_tutorial;
        }

        #endregion

        #region 信息选择

        /// <summary>
        /// The value is cast to the type that matches selectType, so an object of another type
        /// throws InvalidCastException; for any other select type only cur_select_type changes.
        /// </summary>
        public void SetCurSelect(ETutorialStepSelectType selectType, object value)
        {
            cur_select_type = selectType;

            if (cur_select_type == ETutorialStepSelectType.cell)
            {
                cur_select_cell = (PBTutorialCells)value;
            }
            else if (cur_select_type == ETutorialStepSelectType.kitefly_start ||
                     cur_select_type == ETutorialStepSelectType.kitefly_target)
            {
                cur_select_kitefly = (PBTutorialKiteFly)value;
            }
            else if (cur_select_type == ETutorialStepSelectType.tutorial_step)
            {
                cur_select_step = (PBTutorialSteps)value;
            }
            else if (cur_select_type == ETutorialStepSelectType.arrow)
            {
                cur_select_arrow = (PBTutorialArrows)value;
            }
        }

        /// <summary>
        /// Only the cell and the two kitefly selections take the coordinates; for a step or arrow
        /// selection nothing is written, but the state is still reset to normal.
        /// </summary>
        public void SetChooseCoord(int x, int y)
        {
            switch (cur_select_type)
            {
                case ETutorialStepSelectType.cell:
                    cur_select_cell.cell_x = x;
                    cur_select_cell.cell_y = y;
                    break;

                case ETutorialStepSelectType.kitefly_start:
                    cur_select_kitefly.start_x = x;
                    cur_select_kitefly.start_y = y;
                    break;

                case ETutorialStepSelectType.kitefly_target:
                    cur_select_kitefly.target_x = x;
                    cur_select_kitefly.target_y = y;
                    break;
            }

            SingletonBase<EditorStateMgr>.GetInstance().SetEditorState(EditorStateType.normal);
        }

        /// <summary>
        /// Refreshes the cache only when the level has a tutorial; otherwise the earlier cached
        /// value stays.
        /// </summary>
        public void RestTutorialData()
        {
            if (SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.tutorial != null)
                level_tutorial = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.tutorial;
        }

        #endregion
    }
}
