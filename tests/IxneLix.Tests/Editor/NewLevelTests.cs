using DisplayResolution;
using MatchGame.MatchEditor;
using UnityEngine;
using Xunit;

namespace IxneLix.Tests.Editor
{
    [Collection("Engine")]
    public class NewLevelTests
    {
        // New blank level: with the Portrait toggle on, the left panel's new button opens the new-level panel, whose
        // enter button replaces the current level with the blank portrait level (9 x 9) and closes the panel.
        [Fact]
        public void NewLevelOpensTheBlankPortraitLevel()
        {
            EditorSession.Start();
            try
            {
                EditorSession.Click("Canvas_Editor/Canvas0/EditorMainPanel/FeaturePanel/Portrait");
                Assert.True(GameViewUtils.Portrait);

                EditorSession.Click("Canvas_Editor/Canvas0/EditorMainPanel/OperationPanel/LeftPanel/ControlBtns/new");
                EditorSession.Click(EditorSession.Find("UINewLevelPanel").transform.Find("Background/enter").gameObject);
                EditorSession.Frames(60);

                LevelData level = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel;
                Assert.Equal(9 * 9, level.level_chessboard.level_cells.Count);
                Assert.Null(GameObject.Find("UINewLevelPanel"));
            }
            finally
            {
                GameViewUtils.Portrait = false;
            }
        }
    }
}
