/*
 * Config access for the Lua-framework side: a config row by id from the sheets.
 */
namespace LuaFramework
{
    public static class Util
    {
        public static T LoadConfigByID<T>(int id) where T : class
        {
            return AppFacade.Instance.gameConfigManager.GetISheetById<T>(id);
        }
    }
}
