/*
 * Gives every module one integer vocabulary for success and failure. Zero means success and every
 * failure is a negative code. Codes are grouped by subsystem: -10001 to -10013 cover system
 * faults, -15001 to -15042 cover base-library helpers such as bit operations, encryption, type
 * conversion, strings, serialization, HTTP and sockets, and module bands run from -20000 down to
 * -23205. Nothing here holds state or needs any call order. Callers only compare a returned int
 * against these named values.
 */
using System;

namespace IxneLix.Base.ErrCode
{
    /// <summary>
    /// Holds only public const int fields, so callers read them as CErrCode.ERR_SKILL_COOL_DOWN
    /// without an instance. Because they are constants, C# copies each value into every assembly
    /// that uses it at compile time, so a renumbered code only takes effect in callers after they
    /// are rebuilt. Constants can also serve as switch case labels. From -20000 on, each module
    /// band starts on a hundred boundary and its specific codes follow. For example, -21705 falls
    /// in the skill band that begins at ERR_SKILL_ERROR = -21700, and -23203 falls in the
    /// compression band that begins at -23200.
    /// </summary>
    public class CErrCode
    {
        #region CommonSuccess
        /// <summary>
        /// 0成功
        /// </summary>
        /// <value>0</value>
        public const int ERR_CommonSuccess = 0;
        #endregion //CommonSuccess

        #region SYS
        /// <summary>
        /// 系统错误
        /// </summary>
        /// <value>-10001</value>
        public const int ERR_SYS_ERROR = -10001;

        /// <summary>
        /// 内存分配错误
        /// </summary>
        /// <value>-10002</value>
        public const int ERR_SYS_NOT_ENOUGH_MEMORY = -10002;

        /// <summary>
        /// 操作超时
        /// </summary>
        /// <value>-10003</value>
        public const int ERR_SYS_TIMEOUT = -10003;

        /// <summary>
        /// 线程错误
        /// </summary>
        /// <value>-10004</value>
        public const int ERR_SYS_THREAD_ERROR = -10004;

        /// <summary>
        /// 协同程序错误
        /// </summary>
        /// <value>-10005</value>
        public const int ERR_SYS_COROUTINE_ERROR = -10005;

        /// <summary>
        /// 文本参数错误
        /// </summary>
        /// <value>-10006</value>
        public const int ERR_SYS_TXT_ERROR = -10006;

        /// <summary>
        /// 文本参数长度错误
        /// </summary>
        /// <value>-10007</value>
        public const int ERR_SYS_TXT_LENGTH_ERROR = -10007;

        /// <summary>
        /// 文本参数长度过短
        /// </summary>
        /// <value>-10008</value>
        public const int ERR_SYS_TXT_LENGTH_TOO_SHORT = -10008;

        /// <summary>
        /// 文本参数长度过长
        /// </summary>
        /// <value>-10009</value>
        public const int ERR_SYS_TXT_LENGTH_TOO_LONG = -10009;

        /// <summary>
        /// 文本参数包含无效字符
        /// </summary>
        /// <value>-10010</value>
        public const int ERR_SYS_TXT_LENGTH_INVALID_CHAR = -10010;

        /// <summary>
        /// 文本参数为空
        /// </summary>
        /// <value>-10011</value>
        public const int ERR_SYS_TXT_IS_EMPTY = -10011;

        /// <summary>
        /// 系统模块错误
        /// </summary>
        /// <value>-10012</value>
        public const int ERR_SYS_MODULE_ERROR = -10012;

        /// <summary>
        /// 模块未找到
        /// </summary>
        /// <value>-10013</value>
        public const int ERR_SYS_MODULE_NOT_FOUND = -10013;
        #endregion //SYS

        #region BASE
        /// <summary>
        /// Bit位操作参数错误
        /// </summary>
        /// <value>-15001</value>
        public const int ERR_BASE_BIT_PARAMETER_ERROR = -15001;

        /// <summary>
        /// DES加密参数错误
        /// </summary>
        /// <value>-15002</value>
        public const int ERR_BASE_DES_PARAMETER_ERROR = -15002;

        /// <summary>
        /// RSA加密参数错误
        /// </summary>
        /// <value>-15003</value>
        public const int ERR_BASE_RSA_PARAMETER_ERROR = -15003;

        /// <summary>
        /// 事件分发器没有实例化
        /// </summary>
        /// <value>-15004</value>
        public const int ERR_BASE_EVENTDISPATCHER_NO_EXIST_ERROR = -15004;

        /// <summary>
        /// DES加密生成KEY失败
        /// </summary>
        /// <value>-15005</value>
        public const int ERR_BASE_DES_GENERATEKEY_ERROR = -15005;

        /// <summary>
        /// RSA加密生成KEY失败
        /// </summary>
        /// <value>-15006</value>
        public const int ERR_BASE_RSA_GENERATEKEY_ERROR = -15006;

        /// <summary>
        /// 类型转换String Float Int异常
        /// </summary>
        /// <value>-15007</value>
        public const int ERR_BASE_TYPECOVER_STRING_PARAMETER_ERROR = -15007;

        /// <summary>
        /// 类型转换Buffer长度不为4
        /// </summary>
        /// <value>-15008</value>
        public const int ERR_BASE_TYPECOVER_LENGTH_ERROR = -15008;

        /// <summary>
        /// 类型转换失败
        /// </summary>
        /// <value>-15009</value>
        public const int ERR_BASE_TYPE_CHANGE_ERROR = -15009;

        /// <summary>
        /// 类型转换函数参数错误
        /// </summary>
        /// <value>-15010</value>
        public const int ERR_BASE_TYPE_CHANGE_PARAMETER_ERROR = -15010;

        /// <summary>
        /// 类型转换异常
        /// </summary>
        /// <value>-15011</value>
        public const int ERR_BASE_TYPE_CHANGE_EXCEPTION_ERROR = -15011;

        /// <summary>
        /// 字符串处理函数参数错误
        /// </summary>
        /// <value>-15012</value>
        public const int ERR_BASE_STRING_INPUT_ERROR = -15012;

        /// <summary>
        /// 字符串替换OldValue参数不对
        /// </summary>
        /// <value>-15013</value>
        public const int ERR_BASE_STRING_OLDVALUE_ERROR = -15013;

        /// <summary>
        /// 字符串替换OldValue参数长度超出
        /// </summary>
        /// <value>-15014</value>
        public const int ERR_BASE_STRING_OLDVALUE_LENGTH_ERROR = -15014;

        /// <summary>
        /// 字符串Match参数不匹配
        /// </summary>
        /// <value>-15015</value>
        public const int ERR_BASE_STRING_NOTMATCH_ERROR = -15015;

        /// <summary>
        /// 字符串处理函数参数错误
        /// </summary>
        /// <value>-15016</value>
        public const int ERR_BASE_STRING_PARAMETER_ERROR = -15016;

        /// <summary>
        /// 字符串处理函数系统函数异常
        /// </summary>
        /// <value>-15017</value>
        public const int ERR_BASE_STRING_STYLE_ERROR = -15017;

        /// <summary>
        /// 字符串参数参数长度错误
        /// </summary>
        /// <value>-15018</value>
        public const int ERR_BASE_STRING_PARAMETER_LENGTH_ERROR = -15018;

        /// <summary>
        /// 时间日期函数参数错误
        /// </summary>
        /// <value>-15019</value>
        public const int ERR_BASE_TIMEDATE_PARAMETER_ERROR = -15019;

        /// <summary>
        /// datediff异常
        /// </summary>
        /// <value>-15020</value>
        public const int ERR_BASE_TIMEDATE_DATEDIFF_EXCEPTION = -15020;

        /// <summary>
        /// TimeDate 异常
        /// </summary>
        /// <value>-15021</value>
        public const int ERR_BASE_TIMEDATE_EXCEPTION = -15021;

        /// <summary>
        /// MD5方法获取目录文件参数错误
        /// </summary>
        /// <value>-15022</value>
        public const int ERR_BASE_MD5_DIRECTORY_PARAMETER_ERROR = -15022;

        /// <summary>
        /// Baseclass中更新KEY时KEY重复
        /// </summary>
        /// <value>-15023</value>
        public const int ERR_BASE_PB_REGISTER_REPEAT = -15023;

        /// <summary>
        /// 事件不存在：Baseclass中更新KEY时KEY为null
        /// </summary>
        /// <value>-15024</value>
        public const int ERR_BASE_PB_REGISTER_NULL = -15024;

        /// <summary>
        /// 索引不存在：Baseclass中更新KEY时KEY为找到nameIndexes对应Index
        /// </summary>
        /// <value>-15025</value>
        public const int ERR_BASE_PB_REGISTER_NOTFOUND = -15025;

        /// <summary>
        /// 序列化和反系列化失败
        /// </summary>
        /// <value>-15026</value>
        public const int ERR_BASE_PB_SERIAL_ERROR = -15026;

        /// <summary>
        /// 创建HTTP的URI重复
        /// </summary>
        /// <value>-15027</value>
        public const int ERR_BASE_NET_HTTP_URIREPEAT = -15027;

        /// <summary>
        /// 创建HTTP的URI为NULL
        /// </summary>
        /// <value>-15028</value>
        public const int ERR_BASE_NET_HTTP_URIISNULL = -15028;

        /// <summary>
        /// 发送GET后返回信息异常
        /// </summary>
        /// <value>-15029</value>
        public const int ERR_BASE_NET_HTTP_GETEXCEPTION = -15029;

        /// <summary>
        /// 发送POST后返回信息异常
        /// </summary>
        /// <value>-15030</value>
        public const int ERR_BASE_NET_HTTP_POSTEXCEPTION = -15030;

        /// <summary>
        /// 通过HTML发送Post消息时写入流错误
        /// </summary>
        /// <value>-15031</value>
        public const int ERR_BASE_NET_HTTP_POSTSTREAMERROR = -15031;

        /// <summary>
        /// 需要连接的地址已经连接过
        /// </summary>
        /// <value>-15032</value>
        public const int ERR_BASE_NET_SOCKET_ISCONNECTED = -15032;

        /// <summary>
        /// 创建GameSocket中连接异常项
        /// </summary>
        /// <value>-15033</value>
        public const int ERR_BASE_NET_SOCKET_CONNEXCEPTION = -15033;

        /// <summary>
        /// 释放GameSocket连接中服务端断开
        /// </summary>
        /// <value>-15034</value>
        public const int ERR_BASE_NET_SOCKET_DISCONNECT = -15034;

        /// <summary>
        /// 发送消息异常项
        /// </summary>
        /// <value>-15035</value>
        public const int ERR_BASE_NET_SOCKET_SENDEXCEPTION = -15035;

        /// <summary>
        /// 接受消息异常项
        /// </summary>
        /// <value>-15036</value>
        public const int ERR_BASE_NET_SOCKET_RECVEXCEPTION = -15036;

        /// <summary>
        /// 消息长度不足
        /// </summary>
        /// <value>-15037</value>
        public const int ERR_BASE_NET_SOCKET_MSGNOTENOUGHT = -15037;

        /// <summary>
        /// 消息解开错误
        /// </summary>
        /// <value>-15038</value>
        public const int ERR_BASE_NET_SOCKET_MSGDECODEERR = -15038;

        /// <summary>
        /// 当前网络状态错误
        /// </summary>
        /// <value>-15039</value>
        public const int ERR_BASE_NET_SOCKET_NETSTATEERR = -15039;

        /// <summary>
        /// SOCKET模块未创建
        /// </summary>
        /// <value>-15040</value>
        public const int ERR_BASE_NET_SOCKET_NOCREATECLIENT = -15040;

        /// <summary>
        /// 在执行UpdateRecv消息时队列为空
        /// </summary>
        /// <value>-15041</value>
        public const int ERR_BASE_NET_SOCKET_RECVQUEUENULL = -15041;

        /// <summary>
        /// 在执行UpdateRecv消息时缓存队列为空
        /// </summary>
        /// <value>-15042</value>
        public const int ERR_BASE_NET_SOCKET_TMPRECVQUEUENULL = -15042;
        #endregion //BASE

        #region Activity
        /// <summary>
        /// 活动错误
        /// </summary>
        /// <value>-20000</value>
        public const int ERR_ACTIVITY_ERROR = -20000;
        #endregion //Activity

        #region AI
        /// <summary>
        /// AI错误
        /// </summary>
        /// <value>-20100</value>
        public const int ERR_AI_ERROR = -20100;

        /// <summary>
        /// 寻路失败
        /// </summary>
        /// <value>-20101</value>
        public const int ERR_AI_PATH_ERROR = -20101;

        /// <summary>
        /// 无法前往目标地点
        /// </summary>
        /// <value>-20102</value>
        public const int ERR_AI_PATH_CANNOT_ARRIVAL = -20102;

        /// <summary>
        /// 已经到达目标地点
        /// </summary>
        /// <value>-20103</value>
        public const int ERR_AI_PATH_HAS_ARRIVAL = -20103;

        /// <summary>
        /// 目标点已有障碍
        /// </summary>
        /// <value>-20104</value>
        public const int ERR_AI_PATH_HAS_OBST = -20104;

        /// <summary>
        /// 无法移动到目标地点
        /// </summary>
        /// <value>-20105</value>
        public const int ERR_AI_PATH_CANNOT_MOVE = -20105;
        #endregion //AI

        #region Animation
        /// <summary>
        /// 动画错误
        /// </summary>
        /// <value>-20300</value>
        public const int ERR_ANIMATION_ERROR = -20300;

        /// <summary>
        /// 动画参数错误
        /// </summary>
        /// <value>-20301</value>
        public const int ERR_ANIMATION_PARAMETER_ERROR = -20301;
        #endregion //Animation

        #region Character
        /// <summary>
        /// 角色错误
        /// </summary>
        /// <value>-20400</value>
        public const int ERR_CHARACTER_ERROR = -20400;

        /// <summary>
        /// 配置装备配置错误
        /// </summary>
        /// <value>-20401</value>
        public const int ERR_CHARACTER_CONFIG_CLOTH_ERROR = -20401;

        /// <summary>
        /// 配置武器信息错误
        /// </summary>
        /// <value>-20402</value>
        public const int ERR_CHARACTER_CONFIG_WEAPON_ERROR = -20402;

        /// <summary>
        /// 配置NPC信息错误
        /// </summary>
        /// <value>-20403</value>
        public const int ERR_CHARACTER_CONFIG_NPC_ERROR = -20403;

        /// <summary>
        /// 配置怪物信息错误
        /// </summary>
        /// <value>-20404</value>
        public const int ERR_CHARACTER_CONFIG_OGRE_ERROR = -20404;

        /// <summary>
        /// 配置道具信息错误
        /// </summary>
        /// <value>-20405</value>
        public const int ERR_CHARACTER_CONFIG_ITEM_ERROR = -20405;

        /// <summary>
        /// 配置角色动作错误
        /// </summary>
        /// <value>-20406</value>
        public const int ERR_CHARACTER_CONFIG_ACTION_ERROR = -20406;

        /// <summary>
        /// 目标角色未找到
        /// </summary>
        /// <value>-20407</value>
        public const int ERR_CHARACTER_NOT_FOUND = -20407;

        /// <summary>
        /// 你没有选中角色
        /// </summary>
        /// <value>-20408</value>
        public const int ERR_CHARACTER_NO_SELECTION = -20408;

        /// <summary>
        /// 你拥有角色已达上限
        /// </summary>
        /// <value>-20409</value>
        public const int ERR_CHARACTER_TOO_MANY_ROLES = -20409;

        /// <summary>
        /// 收集操作-没有收集任务
        /// </summary>
        /// <value>-20410</value>
        public const int ERR_CHARACTER_COLLECT_NOTASK = -20410;

        /// <summary>
        /// 收集操作-没有物品
        /// </summary>
        /// <value>-20411</value>
        public const int ERR_CHARACTER_COLLECT_NOITEM = -20411;
        #endregion //Character

        #region Chat
        /// <summary>
        /// 聊天错误
        /// </summary>
        /// <value>-20600</value>
        public const int ERR_CHAT_ERROR = -20600;

        /// <summary>
        /// 队伍频道已满
        /// </summary>
        /// <value>-20601</value>
        public const int ERR_CHAT_OWNCHANNEL_FULL = -20601;
        #endregion //Chat

        #region Effect
        /// <summary>
        /// 效果错误
        /// </summary>
        /// <value>-20700</value>
        public const int ERR_EFFECT_ERROR = -20700;

        /// <summary>
        /// 表现配置未找到
        /// </summary>
        /// <value>-20701</value>
        public const int ERR_EFFECT_CONFIG_NOT_FOUND = -20701;
        #endregion //Effect

        #region Guidance
        /// <summary>
        /// 指引章节错误
        /// </summary>
        /// <value>-20800</value>
        public const int ERR_GUIDANCE_ERROR = -20800;
        #endregion //Guidance

        #region International
        /// <summary>
        /// 国际化内部错误
        /// </summary>
        /// <value>-21000</value>
        public const int ERR_INTERNATIONAL_ERROR = -21000;
        #endregion //International

        #region Log
        /// <summary>
        /// 日志输出错误
        /// </summary>
        /// <value>-21100</value>
        public const int ERR_LOG_ERROR = -21100;

        /// <summary>
        /// 日志对象类型为空
        /// </summary>
        /// <value>-21101</value>
        public const int ERR_LOG_TYPE_ERROR = -21101;
        #endregion //Log

        #region Login
        /// <summary>
        /// 登录错误
        /// </summary>
        /// <value>-21200</value>
        public const int ERR_LOGIN_ERROR = -21200;

        /// <summary>
        /// 账号或密码错误
        /// </summary>
        /// <value>-21201</value>
        public const int ERR_LOGIN_UIDPWD_ERROR = -21201;
        #endregion //Login

        #region Mail
        /// <summary>
        /// 后台管理发送邮件异常
        /// </summary>
        /// <value>-21300</value>
        public const int ERR_MAIL_GM_ERROR = -21300;

        /// <summary>
        /// 收取者不存在
        /// </summary>
        /// <value>-21301</value>
        public const int ERR_MAIL_NO_RECEIVER = -21301;

        /// <summary>
        /// 没有标题
        /// </summary>
        /// <value>-21302</value>
        public const int ERR_MAIL_NO_TITLE = -21302;

        /// <summary>
        /// 不能给自己发送
        /// </summary>
        /// <value>-21303</value>
        public const int ERR_MAIL_SENDSELF = -21303;

        /// <summary>
        /// 没有选择邮件
        /// </summary>
        /// <value>-21304</value>
        public const int ERR_MAIL_NO_SELECTED_MAIL = -21304;

        /// <summary>
        /// 有未读邮件
        /// </summary>
        /// <value>-21305</value>
        public const int ERR_MAIL_HAVE_UNREAD = -21305;

        /// <summary>
        /// 没有选择附件
        /// </summary>
        /// <value>-21306</value>
        public const int ERR_MAIL_NO_SELECTED_ITEM = -21306;

        /// <summary>
        /// 金币不足
        /// </summary>
        /// <value>-21307</value>
        public const int ERR_MAIL_NOT_ENOUGH_MONEY = -21307;

        /// <summary>
        /// 背包已满
        /// </summary>
        /// <value>-21308</value>
        public const int ERR_MAIL_ITEMS_FULL = -21308;

        /// <summary>
        /// 删除未读
        /// </summary>
        /// <value>-21309</value>
        public const int ERR_MAIL_DELETE_UNREAD = -21309;
        #endregion //Mail

        #region Relation
        /// <summary>
        /// 人际关系处理异常
        /// </summary>
        /// <value>-21400</value>
        public const int ERR_RELATION_ERROR = -21400;
        #endregion //Relation

        #region ResourceHolder
        /// <summary>
        /// 资源容器异常
        /// </summary>
        /// <value>-21500</value>
        public const int ERR_RESOURCEHOLDER_ERROR = -21500;
        #endregion //ResourceHolder

        #region Reward
        /// <summary>
        /// 奖励处理异常
        /// </summary>
        /// <value>-21600</value>
        public const int ERR_REWARD_ERROR = -21600;
        #endregion //Reward

        #region Skill
        /// <summary>
        /// 技能错误
        /// </summary>
        /// <value>-21700</value>
        public const int ERR_SKILL_ERROR = -21700;

        /// <summary>
        /// 生命值不足
        /// </summary>
        /// <value>-21701</value>
        public const int ERR_SKILL_NOT_ENOUGH_HP = -21701;

        /// <summary>
        /// 魔法值不足
        /// </summary>
        /// <value>-21702</value>
        public const int ERR_SKILL_NOT_ENOUGH_MP = -21702;

        /// <summary>
        /// 道具不足
        /// </summary>
        /// <value>-21703</value>
        public const int ERR_SKILL_NOT_ENOUGH_ITEM = -21703;

        /// <summary>
        /// 你已经死亡
        /// </summary>
        /// <value>-21704</value>
        public const int ERR_SKILL_YOU_ARE_DIED = -21704;

        /// <summary>
        /// 技能冷却时间未到
        /// </summary>
        /// <value>-21705</value>
        public const int ERR_SKILL_COOL_DOWN = -21705;

        /// <summary>
        /// 处于新手保护阶段
        /// </summary>
        /// <value>-21706</value>
        public const int ERR_SKILL_IN_PROTECTION = -21706;

        /// <summary>
        /// 处于中立状态阶段
        /// </summary>
        /// <value>-21707</value>
        public const int ERR_SKILL_IN_NEUTRALITY = -21707;

        /// <summary>
        /// 处于PK保护地图
        /// </summary>
        /// <value>-21708</value>
        public const int ERR_SKILL_PK_FREE = -21708;

        /// <summary>
        /// 骑乘状态下无法释放技能
        /// </summary>
        /// <value>-21709</value>
        public const int ERR_SKILL_ON_RIDE = -21709;

        /// <summary>
        /// 技能状态错误
        /// </summary>
        /// <value>-21710</value>
        public const int ERR_SKILL_STATE_ERROR = -21710;

        /// <summary>
        /// 目标错误
        /// </summary>
        /// <value>-21711</value>
        public const int ERR_SKILL_TARGET_ERROR = -21711;

        /// <summary>
        /// 目标错误
        /// </summary>
        /// <value>-21712</value>
        public const int ERR_SKILL_TARGET_NONE = -21712;

        /// <summary>
        /// 目标已经死亡
        /// </summary>
        /// <value>-21713</value>
        public const int ERR_SKILL_TARGET_IS_DEAD = -21713;

        /// <summary>
        /// 目标还存活
        /// </summary>
        /// <value>-21714</value>
        public const int ERR_SKILL_TARGET_IS_LIVING = -21714;

        /// <summary>
        /// 目标无效
        /// </summary>
        /// <value>-21715</value>
        public const int ERR_SKILL_TARGET_IS_INVALID = -21715;

        /// <summary>
        /// 目标是敌人
        /// </summary>
        /// <value>-21716</value>
        public const int ERR_SKILL_TARGET_IS_ENEMY = -21716;

        /// <summary>
        /// 目标处于新手保护阶段
        /// </summary>
        /// <value>-21717</value>
        public const int ERR_SKILL_TARGET_IN_PROTECTION = -21717;

        /// <summary>
        /// 目标处于PK保护地图
        /// </summary>
        /// <value>-21718</value>
        public const int ERR_SKILL_TARGET_PK_FREE = -21718;

        /// <summary>
        /// 目标不在攻击范围内
        /// </summary>
        /// <value>-21719</value>
        public const int ERR_SKILL_TARGET_NOT_IN_RANGE = -21719;

        /// <summary>
        /// 目标是自己
        /// </summary>
        /// <value>-21720</value>
        public const int ERR_SKILL_TARGET_IS_YOURSELF = -21720;

        /// <summary>
        /// 目标是同盟
        /// </summary>
        /// <value>-21721</value>
        public const int ERR_SKILL_TARGET_IS_YOUR_SIDE = -21721;

        /// <summary>
        /// 目标是自己的宝宝
        /// </summary>
        /// <value>-21722</value>
        public const int ERR_SKILL_TARGET_IS_YOUR_BABY = -21722;

        /// <summary>
        /// 目标是NPC
        /// </summary>
        /// <value>-21723</value>
        public const int ERR_SKILL_TARGET_IS_NPC = -21723;

        /// <summary>
        /// 武器错误
        /// </summary>
        /// <value>-21724</value>
        public const int ERR_SKILL_WEAPON_ERROR = -21724;

        /// <summary>
        /// 武器未装备
        /// </summary>
        /// <value>-21725</value>
        public const int ERR_SKILL_WEAPON_NOT_EQUIP = -21725;

        /// <summary>
        /// 武器类型不匹配
        /// </summary>
        /// <value>-21726</value>
        public const int ERR_SKILL_WEAPON_NOT_MATCH = -21726;

        /// <summary>
        /// 武器已经破损
        /// </summary>
        /// <value>-21727</value>
        public const int ERR_SKILL_WEAPON_HAS_MANGLED = -21727;
        #endregion //Skill

        #region StateMachine
        /// <summary>
        /// 状态机错误
        /// </summary>
        /// <value>-21800</value>
        public const int ERR_STATE_MACHINE_ERROR = -21800;
        #endregion //StateMachine

        #region Story
        /// <summary>
        /// 剧情错误
        /// </summary>
        /// <value>-21900</value>
        public const int ERR_STORY_ERROR = -21900;
        #endregion //Story

        #region Task
        /// <summary>
        /// 任务错误
        /// </summary>
        /// <value>-22000</value>
        public const int ERR_TASK_ERROR = -22000;
        #endregion //Task

        #region Trade
        /// <summary>
        /// 交易错误
        /// </summary>
        /// <value>-22200</value>
        public const int ERR_TRADE_ERROR = -22200;

        /// <summary>
        /// 交易错误-金钱不足
        /// </summary>
        /// <value>-22201</value>
        public const int ERR_TRADE_NOTENOUGHMONEY = -22201;
        #endregion //Trade

        #region UI
        /// <summary>
        /// UI错误
        /// </summary>
        /// <value>-22300</value>
        public const int ERR_UI_ERROR = -22300;

        /// <summary>
        /// UI配置未找到
        /// </summary>
        /// <value>-22301</value>
        public const int ERR_UI_CONFIG_NOT_FOUND = -22301;
        #endregion //UI

        #region Version
        /// <summary>
        /// 版本错误
        /// </summary>
        /// <value>-22500</value>
        public const int ERR_VERSION_ERROR = -22500;

        /// <summary>
        /// 过期版本
        /// </summary>
        /// <value>-22502</value>
        public const int ERR_VERSION_VERSION_EXPIRED = -22502;
        #endregion //Version

        #region DataManager
        /// <summary>
        /// 数据管理错误
        /// </summary>
        /// <value>-22600</value>
        public const int ERR_DATA_MANAGER_ERROR = -22600;
        #endregion //DataManager

        #region Net
        /// <summary>
        /// 网络一般错误
        /// </summary>
        /// <value>-22700</value>
        public const int ERR_NET_ERROR = -22700;

        /// <summary>
        /// 网络连接错误
        /// </summary>
        /// <value>-22701</value>
        public const int ERR_NET_CONNECTION_ERROR = -22701;

        /// <summary>
        /// 网络超时
        /// </summary>
        /// <value>-22702</value>
        public const int ERR_NET_TIMEOUT = -22702;

        /// <summary>
        /// 无效的IP地址
        /// </summary>
        /// <value>-22703</value>
        public const int ERR_NET_IP_ERROR = -22703;

        /// <summary>
        /// 指定的IP无效
        /// </summary>
        /// <value>-22704</value>
        public const int ERR_NET_IP_BIND_ERROR = -22704;

        /// <summary>
        /// 服务器启动失败
        /// </summary>
        /// <value>-22705</value>
        public const int ERR_NET_SERVER_START_ERROR = -22705;

        /// <summary>
        /// 收数据错误
        /// </summary>
        /// <value>-22706</value>
        public const int ERR_NET_RECV_DATA_ERROR = -22706;

        /// <summary>
        /// 发数据错误
        /// </summary>
        /// <value>-22707</value>
        public const int ERR_NET_SEND_DATA_ERROR = -22707;

        /// <summary>
        /// 连接过多
        /// </summary>
        /// <value>-22708</value>
        public const int ERR_NET_TOO_MANY_CONNECTION = -22708;

        /// <summary>
        /// 内存不足
        /// </summary>
        /// <value>-22709</value>
        public const int ERR_NET_NOT_ENOUGH_BUFFER = -22709;

        /// <summary>
        /// 连接已断开
        /// </summary>
        /// <value>-22711</value>
        public const int ERR_NET_CLOSED = -22711;

        /// <summary>
        /// 无效连接
        /// </summary>
        /// <value>-22712</value>
        public const int ERR_NET_INVALID = -22712;

        /// <summary>
        /// PDU格式错误
        /// </summary>
        /// <value>-22713</value>
        public const int ERR_NET_PDU_ERROR = -22713;

        /// <summary>
        /// PDU长度错误
        /// </summary>
        /// <value>-22714</value>
        public const int ERR_NET_PDU_LENGTH_ERROR = -22714;

        /// <summary>
        /// PDU解析错误
        /// </summary>
        /// <value>-22715</value>
        public const int ERR_NET_PDU_PARSEC_ERROR = -22715;

        /// <summary>
        /// PDU校验和错误
        /// </summary>
        /// <value>-22716</value>
        public const int ERR_NET_PDU_CHECKSUM_ERROR = -22716;

        /// <summary>
        /// PDU非法指令
        /// </summary>
        /// <value>-22717</value>
        public const int ERR_NET_PDU_INVALID_PROTOCOL = -22717;

        /// <summary>
        /// PDU时间戳错误
        /// </summary>
        /// <value>-22718</value>
        public const int ERR_NET_PDU_TIMEC_OUT = -22718;

        /// <summary>
        /// PDU非法字段
        /// </summary>
        /// <value>-22719</value>
        public const int ERR_NET_PDU_INVALID_FIELD = -22719;

        /// <summary>
        /// PDU未知版本
        /// </summary>
        /// <value>-22720</value>
        public const int ERR_NET_PDU_UNKNOWN_VERSION = -22720;
        #endregion //NET

        #region Asset
        /// <summary>
        /// 资源管理错误
        /// </summary>
        /// <value>-22900</value>
        public const int ERR_ASSET_ERROR = -22900;

        /// <summary>
        /// 文件找不到
        /// </summary>
        /// <value>-22901</value>
        public const int ERR_ASSET_FILE_NOT_FOUND = -22901;

        /// <summary>
        /// 文件读取或写入错误
        /// </summary>
        /// <value>-22902</value>
        public const int ERR_ASSET_FILE_RW_ERROR = -22902;

        /// <summary>
        /// 磁盘空间满
        /// </summary>
        /// <value>-22903</value>
        public const int ERR_ASSET_FILE_DISK_FULL = -22903;

        /// <summary>
        /// 文件加载失败
        /// </summary>
        /// <value>-22904</value>
        public const int ERR_ASSET_FILE_LOAD_ERROR = -22904;

        /// <summary>
        /// 路径找不到
        /// </summary>
        /// <value>-22905</value>
        public const int ERR_ASSET_PATH_NOT_FOUND = -22905;

        /// <summary>
        /// 路径创建失败
        /// </summary>
        /// <value>-22906</value>
        public const int ERR_ASSET_PATH_CREATE_ERROR = -22906;

        /// <summary>
        /// 路径修改失败
        /// </summary>
        /// <value>-22907</value>
        public const int ERR_ASSET_PATH_CHANEC_ERROR = -22907;

        /// <summary>
        /// 路径读取写入错误
        /// </summary>
        /// <value>-22908</value>
        public const int ERR_ASSET_PATH_RW_ERROR = -22908;

        /// <summary>
        /// 参数为空
        /// </summary>
        /// <value>-22909</value>
        public const int ERR_ASSET_PARAMETER_NULL = -22909;

        /// <summary>
        /// 未找到资源获得方式
        /// </summary>
        /// <value>-22910</value>
        public const int ERR_ASSET_LOAD_STYLE_NOT_FOUND = -22910;

        /// <summary>
        /// Loaded资源未找到
        /// </summary>
        /// <value>-22911</value>
        public const int ERR_ASSET_LOADED_OBJECT_NOT_FOUND = -22911;

        /// <summary>
        /// 文件操作方法参数错误
        /// </summary>
        /// <value>-22912</value>
        public const int ERR_ASSET_FILE_ARGUMENT_ERROR = -22912;

        /// <summary>
        /// 文件拷贝错误
        /// </summary>
        /// <value>-22913</value>
        public const int ERR_ASSET_FILE_COPY_ERROR = -22913;

        /// <summary>
        /// 文件删除错误
        /// </summary>
        /// <value>-22914</value>
        public const int ERR_ASSET_FILE_DELETE_ERROR = -22914;

        /// <summary>
        /// 文件未找到
        /// </summary>
        /// <value>-22915</value>
        public const int ERR_BASE_FILE_NO_EXIST_ERROR = -22915;

        /// <summary>
        /// 加载地图发送异常
        /// </summary>
        /// <value>-22916</value>
        public const int ERR_BASE_FILE_LOADMAP_EXCEPTION_ERROR = -22916;

        /// <summary>
        /// 文件编码转换错误
        /// </summary>
        /// <value>-22917</value>
        public const int ERR_ASSET_FILE_ENCODING_ERROR = -22917;

        /// <summary>
        /// 文件夹不存在
        /// </summary>
        /// <value>-22918</value>
        public const int ERR_ASSET_FOLDER_NOTEXIST = -22918;

        /// <summary>
        /// 文件夹已存在
        /// </summary>
        /// <value>-22919</value>
        public const int ERR_ASSET_FOLDER_EXIST = -22919;

        /// <summary>
        /// 文件夹为空
        /// </summary>
        /// <value>-22920</value>
        public const int ERR_ASSET_FOLDER_NOTEMPTY = -22920;
        #endregion //Asset

        #region Control
        /// <summary>
        /// 控制输入错误
        /// </summary>
        /// <value>-23000</value>
        public const int ERR_CONTROL_ERROR = -23000;
        #endregion //Control

        #region Scene
        /// <summary>
        /// 场景错误
        /// </summary>
        /// <value>-23100</value>
        public const int ERR_SCENE_ERROR = -23100;

        /// <summary>
        /// 场景配置未找到
        /// </summary>
        /// <value>-23101</value>
        public const int ERR_SCENE_NOT_FOUND = -23101;

        /// <summary>
        /// 场景配置未找到
        /// </summary>
        /// <value>-23102</value>
        public const int ERR_SCENE_CONFIG_NOT_FOUND = -23102;

        /// <summary>
        /// 场景配置-表格错误
        /// </summary>
        /// <value>-23103</value>
        public const int ERR_SCENE_CONFIG_LIST_ERROR = -23103;

        /// <summary>
        /// NPCConfig-查找NPC数据失败
        /// </summary>
        /// <value>-23104</value>
        public const int ERR_SCENE_CONFIG_LIST_NPC_NOT_FOUND = -23104;

        /// <summary>
        /// OgreConfig-查找NPC数据失败
        /// </summary>
        /// <value>-23105</value>
        public const int ERR_SCENE_CONFIG_LIST_OGRE_NOT_FOUND = -23105;

        /// <summary>
        /// TeleportConfig-查找Teleport数据失败
        /// </summary>
        /// <value>-23106</value>
        public const int ERR_SCENE_CONFIG_LIST_TELEPORT_NOT_FOUND = -23106;
        #endregion //Scene

        #region ZIP
        /// <summary>
        /// BZip2格式 压缩错误
        /// </summary>
        /// <value>-23200</value>
        public const int ERR_BASE_ZIP_BZIP2COMPRESS_ERROR = -23200;

        /// <summary>
        /// BZip2格式 解压错误
        /// </summary>
        /// <value>-23201</value>
        public const int ERR_BASE_ZIP_BZIP2DECOMPRESS_ERROR = -23201;

        /// <summary>
        /// GZip格式 压缩错误
        /// </summary>
        /// <value>-23202</value>
        public const int ERR_BASE_ZIP_GZIPCOMPRESS_ERROR = -23202;

        /// <summary>
        /// GZip格式 解压错误
        /// </summary>
        /// <value>-23203</value>
        public const int ERR_BASE_ZIP_GZIPDECOMPRESS_ERROR = -23203;

        /// <summary>
        /// Zip格式 压缩错误
        /// </summary>
        /// <value>-23204</value>
        public const int ERR_BASE_ZIP_ZIPCOMPRESS_ERROR = -23204;

        /// <summary>
        /// Zip格式 解压错误
        /// </summary>
        /// <value>-23205</value>
        public const int ERR_BASE_ZIP_ZIPDECOMPRESS_ERROR = -23205;
        #endregion //ZIP
    }
}
