-- C# calls into a Lua panel's table (ClientEventHelper.PostTableEventToLua(table, func, ...)): runs
-- table:func(...) when the panel's table is loaded and has that function.
function PostCsTableEvent(name, func, ...)
    local panel = _G[name]
    if panel ~= nil and panel[func] ~= nil then
        panel[func](panel, ...)
    end
end
