/*
 * Stand-in for the level server the level editor signs in to. It listens on 127.0.0.1, reads the
 * editor's messages (LevelServerConnection framing: [int32 length][int32 EMessageId][protobuf-net
 * record]) and answers them from a LevelStore, one connection per thread, one message at a time.
 * Each connection remembers the account it signed in with.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using IxneLix.Common.Config;
using MatchGame.MatchEditor;

namespace IxneLixLevelServer
{
    /// <summary>
    /// Accepts loopback TCP connections on a background thread and gives each one its own
    /// background thread. That thread reads framed messages until LevelServerConnection.Read
    /// returns false or an IOException ends it. It answers each message from the shared LevelStore
    /// under a lock on that store, so work from different connections never interleaves inside it.
    /// A reply normally goes out under the request id plus 4096, and ModifySync changes that id
    /// through the ref parameter. Until a login succeeds on that connection, every other message is
    /// read and left unanswered, and a failed login clears the account again. Stop ends the accept
    /// loop through the exception it causes.
    /// </summary>
    public class Server
    {
        private readonly LevelStore _store;
        private readonly TcpListener _listener;

        public Server(string root, int port)
        {
            _store = new LevelStore(root);
            _listener = new TcpListener(IPAddress.Loopback, port);
        }

        /// <summary>
        /// The port listened on (the one given, or the one picked for port 0).
        /// </summary>
        public int Port
        {
            get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
        }

        public void Start()
        {
            _listener.Start();
            Thread accept = new Thread(AcceptLoop);
            accept.IsBackground = true;
            accept.Start();
        }

        public void Stop()
        {
            _listener.Stop();
        }

        private void AcceptLoop()
        {
            try
            {
                while (true)
                {
                    TcpClient client = _listener.AcceptTcpClient();
                    Thread serve = new Thread(() => Serve(client));
                    serve.IsBackground = true;
                    serve.Start();
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void Serve(TcpClient client)
        {
            string account = null;
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    int id;
                    byte[] body;
                    while (LevelServerConnection.Read(stream, out id, out body))
                    {
                        object answer;
                        EMessageId answerId = (EMessageId)(id + 4096);
                        lock (_store)
                        {
                            answer = Answer(ref account, (EMessageId)id, body, ref answerId);
                        }
                        if (answer != null)
                        {
                            LevelServerConnection.Write(stream, (int)answerId, answer);
                        }
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        private object Answer(ref string account, EMessageId id, byte[] body, ref EMessageId answerId)
        {
            if (id == EMessageId.MSG_EditorLogin_Request)
            {
                PBEditorLoginResponse login = _store.Login(LevelServerConnection.Parse<PBEditorLoginRequest>(body));
                account = string.IsNullOrEmpty(login.token) ? null : login.account;
                return login;
            }
            if (account == null)
            {
                return null;
            }
            switch (id)
            {
                case EMessageId.MSG_M3LevelSync_Request:
                    return _store.Folders;
                case EMessageId.MSG_M3LevelSetting_Request:
                    PBM3LevelSettingRequest setting = LevelServerConnection.Parse<PBM3LevelSettingRequest>(body);
                    return _store.Setting(setting.dir, setting.level_id);
                case EMessageId.MSG_M3LevelVerify_Request:
                    PBM3LevelIdVerifyRequest verify = LevelServerConnection.Parse<PBM3LevelIdVerifyRequest>(body);
                    PBM3LevelIdVerifyResponse verified = new PBM3LevelIdVerifyResponse();
                    verified.verify_type = verify.verify_type;
                    verified.ret_code = _store.MayAdd(account, verify.dst_dir) ? 0 : 1;
                    return verified;
                case EMessageId.MSG_M3LevelCreate_Request:
                    PBM3LevelIdCreateRequest create = LevelServerConnection.Parse<PBM3LevelIdCreateRequest>(body);
                    PBM3LevelIdCreateResponse created = new PBM3LevelIdCreateResponse();
                    created.dir = create.dir;
                    created.level_id = _store.AddLevel(account, create.dir, create.desc, create.setting);
                    created.cur_folder = _store.Folder(create.dir);
                    return created;
                case EMessageId.MSG_M3LevelImport_Request:
                    PBM3LevelImportRequest import = LevelServerConnection.Parse<PBM3LevelImportRequest>(body);
                    PBM3LevelImportResponse imported = new PBM3LevelImportResponse();
                    imported.dir = import.dir;
                    imported.level_id = _store.AddLevel(account, import.dir, import.desc, import.setting);
                    imported.cur_folder = _store.Folder(import.dir);
                    return imported;
                case EMessageId.MSG_M3LevelLock_Request:
                    PBM3LevelLockRequest lockReq = LevelServerConnection.Parse<PBM3LevelLockRequest>(body);
                    PBM3LevelLockResponse locked = new PBM3LevelLockResponse();
                    locked.desc = _store.Lock(account, lockReq.dir, lockReq.level_id);
                    return locked;
                case EMessageId.MSG_M3LevelModifySync_Request:
                    // ModifySync has no response id of its own: the level as stored afterwards answers it.
                    PBM3LevelModifySyncRequest save = LevelServerConnection.Parse<PBM3LevelModifySyncRequest>(body);
                    _store.Save(account, save.dir, save.desc, save.setting);
                    answerId = EMessageId.MSG_M3LevelSetting_Response;
                    return _store.Setting(save.dir, save.desc.LevelId);
                case EMessageId.MSG_M3LevelBatchDelete_Request:
                    PBM3LevelBatchDeleteRequest delete = LevelServerConnection.Parse<PBM3LevelBatchDeleteRequest>(body);
                    PBM3LevelBatchDeleteResponse deleted = new PBM3LevelBatchDeleteResponse();
                    deleted.err_level_id = _store.Delete(account, delete.dir, delete.level_id_list);
                    deleted.ret_code = deleted.err_level_id.Length == 0 ? 0 : 1;
                    deleted.folder_list = _store.Folders;
                    return deleted;
                case EMessageId.MSG_M3BIPanelInfo_Request:
                    return _store.Statistics(LevelServerConnection.Parse<PBBIPanelInfoRequest>(body));
            }
            return null;
        }
    }
}
