/*
 * One pushed event as its handlers see it: the arguments given to the push, in order. GetParameter
 * unboxes an argument as the exact type it was pushed with, as a plain cast does.
 */
namespace IxneLix.Common.ClientEvents
{
    public class ClientEvent
    {
        /// <summary>
        /// The editor's "level loaded" id; LevelData pushes it as ClientEventManager.EventType.LevelLoad
        /// once a level's board is read.
        /// </summary>
        public const int OnLevelLoaded = (int)ClientEventManager.EventType.LevelLoad;

        private readonly object[] _params;

        public ClientEvent(object[] args)
        {
            _params = args ?? new object[0];
        }

        public object[] GetParams()
        {
            return _params;
        }

        public T GetParameter<T>(int index)
        {
            return (T)_params[index];
        }

        public int GetLength()
        {
            return _params.Length;
        }
    }
}
