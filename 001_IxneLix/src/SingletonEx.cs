/// <summary>
/// 核心类单例通用模板
/// </summary>
/// <typeparam name="T"></typeparam>
public abstract class SingletonEx<T> : MgrBase where T : SingletonEx<T>, new()
{
    private static T _Instance;

    protected SingletonEx()
    {
    }

    /// <summary>
    /// Creates T on the first call, runs its OnInit, then adds it to s_MgrList; every later call
    /// returns that same object.
    /// </summary>
    public static T GetInstance()
    {
        if (_Instance == null)
        {
            _Instance = new T();
            _Instance.OnInit();
            s_MgrList.Add(_Instance);
        }

        return _Instance;
    }


    /// <summary>
    /// 获取全局Instance类
    /// </summary>
    public static T instance
    {
        // Goes through GetInstance, so the first read also creates and registers the instance.
        get { return GetInstance(); }
    }
}
