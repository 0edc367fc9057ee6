-- The player's values as the C# PlayerData reads and writes them through PlayerData.CsCall(name, ...):
-- resources by EResourceType name (RT_Gold, RT_HP, RT_MP, RT_InfiniteHP), props and favorability by id,
-- named counters, chapter and tutorial progress. Each change saves them (calls.Save) through the writer of the
-- player's resource data, and the next start reads them back, so what the player did outside a level is kept
-- with the task profile the C# saves (MP spent on a task card, MP held by an open choice and given back).
PlayerData = {
    res = { RT_Gold = 0, RT_HP = 5, RT_MP = 0, RT_InfiniteHP = 0 },
    limits = { RT_HP = 5 },
    props = {},
    favorability = {},
    data = {},
    chapter = 1,
    tutorialProgress = 0,
    name = "Player",
    abTestGroup = 0,
    sceneTutorialSkipped = false,
}

local Writer = IxneLix.FileWriter.PlayerResDataWriter

-- The values saved last (by the session before), over the ones above.
local saved = Writer.GetInstance():Read()
if saved ~= nil then
    for key, value in pairs(load(saved)()) do
        PlayerData[key] = value
    end
end

-- Favorability needed for each level of a character.
local FavorabilityPerLevel = 10

local calls = {}

function calls.GetLimit(res)
    return PlayerData.limits[res] or math.maxinteger
end

function calls.HaveInfiniteHP()
    return PlayerData.res.RT_InfiniteHP > 0
end

function calls.Get(res)
    return PlayerData.res[res] or 0
end

-- A resource's new value goes to the C# that shows it (PlayerStateUI) on these events: gold, HP, MP.
local ChangedEvents = { RT_Gold = 10001, RT_HP = 10002, RT_MP = 10003 }

local function changed(res)
    calls.Save()
    if ChangedEvents[res] ~= nil then
        IxneLix.Common.ClientEvents.ClientEventHelper.PushEvent(ChangedEvents[res], PlayerData.res[res])
    end
end

function calls.Set(res, value, source)
    PlayerData.res[res] = value
    changed(res)
end

function calls.Add(res, value, source)
    PlayerData.res[res] = (PlayerData.res[res] or 0) + value
    changed(res)
end

function calls.Minus(res, value, source)
    PlayerData.res[res] = math.max((PlayerData.res[res] or 0) - value, 0)
    changed(res)
end

function calls.GetProp(id)
    return PlayerData.props[id] or 0
end

function calls.SetProp(id, value, source)
    PlayerData.props[id] = value
    calls.Save()
end

function calls.AddProp(id, value, source)
    PlayerData.props[id] = calls.GetProp(id) + value
    calls.Save()
end

function calls.MinusProp(id, value, source)
    PlayerData.props[id] = math.max(calls.GetProp(id) - value, 0)
    calls.Save()
end

function calls.AddFavorability(id)
    PlayerData.favorability[id] = calls.GetFavorability(id) + 1
    calls.Save()
end

function calls.GetFavorability(id)
    return PlayerData.favorability[id] or 0
end

function calls.GetNeedFavorability(id)
    return FavorabilityPerLevel
end

function calls.GetFavorabilityLevel(id)
    return calls.GetFavorability(id) // FavorabilityPerLevel
end

function calls.GetFavorabilityRewardNum(id)
    return calls.GetFavorabilityLevel(id)
end

-- Records a named value (e.g. "completeTask", the last task completed).
function calls.AddData(name, value)
    PlayerData.data[name] = value
    calls.Save()
end

function calls.GetData(name)
    return PlayerData.data[name] or 0
end

-- A value as Lua source: a table field by field (functions left out), anything else as %q writes it.
local function source(value)
    if type(value) ~= "table" then
        return string.format("%q", value)
    end
    local fields = {}
    for k, v in pairs(value) do
        if type(v) ~= "function" then
            fields[#fields + 1] = "[" .. source(k) .. "]=" .. source(v)
        end
    end
    return "{" .. table.concat(fields, ",") .. "}"
end

-- The writer writes the latest off the main thread: while a level runs, once it has ended; at the latest when the
-- app stops.
function calls.Save()
    Writer.GetInstance():Write("return " .. source(PlayerData))
end

function calls.GetChapter()
    return PlayerData.chapter
end

function calls.AddChapter()
    PlayerData.chapter = PlayerData.chapter + 1
    calls.Save()
end

function calls.SetChapter(chapter)
    PlayerData.chapter = chapter
    calls.Save()
end

function calls.GetTutorialProgress()
    return PlayerData.tutorialProgress
end

function calls.SetTutorialProgress(progress)
    PlayerData.tutorialProgress = progress
    calls.Save()
end

function calls.SkipSceneTutorial()
    PlayerData.sceneTutorialSkipped = true
    calls.Save()
end

function calls.GetName()
    return PlayerData.name
end

function calls.GetABTestGroup()
    return PlayerData.abTestGroup
end

function PlayerData.CsCall(name, ...)
    local f = calls[name]
    if f == nil then
        error("PlayerData.CsCall: no function " .. tostring(name))
    end
    return f(...)
end
