/*
 * Keeps session state shared between the level editor and the game. This covers the play state,
 * the level name, the level in PBLevelSetting form, the replay log, recover data and the boosters
 * chosen before play. The LevelData overload of SetLevelData stores the editor data and converts
 * it with SaveToPB, so both forms stay in step. The PBLevelSetting overload replaces only the
 * converted form. ClearData resets the editor's current level and drops the replay, recover and
 * booster state, but it keeps m_CurData and LevelData.
 */
using IxneLix.Common;
using System.Collections.Generic;
using UnityEngine;
using IxneLix.Common.Config;
using IxneLix.Common.Game;

public class GlobalProfileData : SingletonBase<GlobalProfileData>
{
    public enum PlayState
    {
        E_Editor = 1,
        E_Game = 2
    }

    /// <summary>
    /// Starts in game mode until set otherwise.
    /// </summary>
    private PlayState m_gamestate = PlayState.E_Game;

    private PBLevelSetting m_CurData = null;

    public MatchGame.MatchEditor.LevelData LevelData;

    public IxneLix.Common.Config.PBMatch3Replay ReplayData;

    private IxneLix.Common.Config.PBReplayLog _replayLog = null;

    private IxneLix.Common.Config.PBRecoverData _recoverData = null;

    string currentLevelName = "1";

    public string CurrentLevelName
    {
        get { return currentLevelName; }
        set { currentLevelName = value; }
    }

    public PlayState GameState
    {
        set
        {
            m_gamestate = value;
        }
        get
        {
            return m_gamestate;
        }
    }

    public void SetLevelData(PBLevelSetting p_ldata)
    {
        m_CurData = p_ldata;
    }

    public void SetLevelData(MatchGame.MatchEditor.LevelData p_ldata)
    {
        LevelData = p_ldata;
        // Conversion uses the level's own LevelId, so the stored setting carries that id.
        m_CurData = ChangeDataToBP(p_ldata);
    }

    private PBLevelSetting ChangeDataToBP(MatchGame.MatchEditor.LevelData p_data)
    {
        PBLevelSetting pbSetting = p_data.SaveToPB(p_data.LevelId);
        return pbSetting;
    }

    public PBLevelSetting GetData()
    {
        return m_CurData;
    }

    public void ClearData()
    {
        MatchGame.MatchEditor.EditorLevelDataMgr.GetInstance().CurrentLevel = new MatchGame.MatchEditor.LevelData();
        _replayLog = null;
        _recoverData = null;
        _useFrontBoosters.Clear();
    }

    public PBReplayLog GetReplayLogData()
    {
        return _replayLog;
    }

    public void SetReplayLogData(PBReplayLog replayLog)
    {
        this._replayLog = replayLog;
    }

    public PBRecoverData GetRecoverData()
    {
        return _recoverData;
    }

    public void SetRecoverData(PBRecoverData recoverData)
    {
        this._recoverData = recoverData;
    }

    private List<eBoosterType> _useFrontBoosters = new List<eBoosterType>();

    /// <summary>
    /// Returns the live list, so changes made by the caller alter this state directly.
    /// </summary>
    public List<eBoosterType> GetUseFrontBoosters()
    {
        return _useFrontBoosters;
    }

    /// <summary>
    /// The int is cast to eBoosterType, and an already-listed booster is ignored, so the list holds
    /// each booster at most once in the order it was added.
    /// </summary>
    public void AddUseFrontBooster(int booster)
    {
        if (!_useFrontBoosters.Contains((eBoosterType)booster))
        {
            _useFrontBoosters.Add((eBoosterType)booster);
        }
    }

    public void RemoveUseFrontBooster(int booster)
    {
        // A booster that is not listed leaves the list unchanged; because Add rejects duplicates,
        // one removal clears it fully.
        _useFrontBoosters.Remove((eBoosterType)booster);
    }

    public void ClearUseFrontBoosters()
    {
        _useFrontBoosters.Clear();
    }

    public int GetAwardGoldNum()
    {
        // Reads the gold award from the running LevelController's chessboard, so a level must be
        // loaded.
        return IxneLix.Common.Game.GameSingletonBase<IxneLix.Common.Game.LevelController>.Inst.Level.ChessBoard.AwardGold;
    }
}
