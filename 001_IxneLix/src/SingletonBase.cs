/*
 * Base of the plain (non-MonoBehaviour) singletons. The first GetInstance or Instance call creates
 * the one object with its public parameterless constructor; every later call returns that object.
 */
public class SingletonBase<T> where T : class, new()
{
    private static T _instance;

    public static T GetInstance()
    {
        if (_instance == null)
        {
            _instance = new T();
        }
        return _instance;
    }

    /// <summary>
    /// Same object as GetInstance, so the first read also creates it.
    /// </summary>
    public static T Instance
    {
        get { return GetInstance(); }
    }
}
