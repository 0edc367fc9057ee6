/*
 * Replays a recorded match in the editor: BeginReplay, run as a coroutine, deserializes a protobuf
 * replay record from the file, loads the level folder it names under the app content Levels
 * directory, then hides the replay panel and pushes client event 1013 carrying the record.
 */
using System.Collections;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using ProtoBuf;
using UnityEngine;

namespace MatchGame.MatchEditor
{
    public class EditorReplayMonitor : SingletonBase<EditorReplayMonitor>
    {
        public IEnumerator BeginReplay(string filePath)
        {
        
            using (System.IO.FileStream fs = new System.IO.FileStream(filePath, System.IO.FileMode.Open))
            {
                PBMatch3Replay data = ProtoBuf.Serializer.Deserialize<PBMatch3Replay>(fs);
                if (data == null) yield break;
                string path = string.Format("{0}Levels/{1}", ResourcesPath.AppContentPath, data.level_folder);
                EditorLevelDataMgr.GetInstance().LoadFileFromLocal(path);
                // Waits ten frames after the level load before the event is pushed.
                for (int i = 0; i < 10; ++i)
                {
                    yield return null;
                }
             
                EditorUIMgr.GetInstance().HideUI("UIReplayPanel");
                MonoBehaviourSingle<ClientEventManager>.instance.PushEvent(1013, true, 0, data);
            }

        }

        public void StopPlay()
        {
            
        }




    }
}
