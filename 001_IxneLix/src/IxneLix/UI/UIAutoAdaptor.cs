/*
 * Works out safe-area offsets for notched screens and an optional UI shrink for narrow screens.
 * AdaptorInfo loads the adaptor_info config into two lookups, one by device name and one by aspect
 * ratio. The UIAutoAdaptor singleton queries these once when it is constructed, preferring a
 * device match over a ratio match. It stores left, right and bottom offsets and records a scale
 * when the screen is narrower than 16:9. UIBase reads these getters when it lays out panels.
 */
using IxneLix.Common.Config;
using UnityEngine;

namespace IxneLix.UI
{
    /// <summary>
    /// UI的刘海屏适配信息
    /// </summary>
    class AdaptorInfo
    {
        private ListDictionary<float, PBAdaptorInfo> _ratioInfos = new ListDictionary<float, PBAdaptorInfo>();
        private System.Collections.Generic.Dictionary<string, PBAdaptorInfo> _deviceInfos = new System.Collections.Generic.Dictionary<string, PBAdaptorInfo>();

        public AdaptorInfo()
        {
        }

        public void Init()
        {
            var cfg = AppFacade.Instance.gameConfigManager.GetXmlByName<PBAdaptorInfos>("adaptor_info");

            foreach (var info in cfg.infos)
            {
                foreach (var device in info.devices)
                {
                    // A device named by two entries makes Dictionary.Add throw during Init.
                    _deviceInfos.Add(device, info);
                }

                // Entries with a ratio of 0.1 or less, such as an unset zero, can only be reached
                // by device name.
                if (info.resolution_ratio > 0.1f)
                {
                    _ratioInfos.Add(info.resolution_ratio, info);
                }
            }
        }

        /// <summary>
        /// 获取分辨率的适配信息
        /// </summary>
        /// <param name="ratio"></param>
        /// <returns></returns>
        public PBAdaptorInfo GetInfo(float ratio)
        {
            //将分辨率截掉小数点后两位
            ratio = ((int) (ratio*100))/100.0f;

            // Truncation example: 2.1666 gives 216, so 2.16 is looked up exactly.
            PBAdaptorInfo info;
            _ratioInfos.TryGetValue(ratio, out info);

            if (info != null)
            {
                return info;
            }

            // Failing an exact match, the first entry in enumeration order within 0.2 is used. For
            // example, 2.0 matches an entry of 2.16 because the gap is 0.16.
            foreach (var arInfo in _ratioInfos)
            {
                if (Mathf.Abs(arInfo.resolution_ratio - ratio) <= 0.2f)
                {
                    return arInfo;
                }
            }

            return null;
        }

        /// <summary>
        /// 获取设备型号的适配信息
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public PBAdaptorInfo GetInfo(string device)
        {
            PBAdaptorInfo info;
            _deviceInfos.TryGetValue(device, out info);
            return info;
        }
    }

    /// <summary>
    /// UI自动化适配管理
    /// </summary>
    public class UIAutoAdaptor : SingletonBase<UIAutoAdaptor>
    {
        /// <summary>
        /// UI的最小比例，达到此比例需要进行缩放
        /// </summary>
        const float MinScale = 16 / 9f;

        private bool _isInit;

        private int _left;
        private int _right;
        private int _bottom;
        private float? _scale;

        /// <summary>
        /// 刘海屏适配信息
        /// </summary>
        private AdaptorInfo _adaptorInfo = new AdaptorInfo();

        public UIAutoAdaptor()
        {
            LazyInit();
        }

        private void LazyInit()
        {
            if (!_isInit)
            {
                _isInit = true;

                //数据加载
                _adaptorInfo.Init();

            }

            //获取当前分辨率的适配数据
            var ratio = Screen.width / (Screen.height * 1.0f);

            //优先通过设备类型判断
            var info = _adaptorInfo.GetInfo(SystemInfo.deviceName);

            // If neither lookup finds an entry, SetAdaptor ignores the null and the offsets stay
            // zero, which makes IsSkip true.
            if (info != null)
            {
                SetAdaptor(info);
            }
            else
            {
                info = _adaptorInfo.GetInfo(ratio);
                SetAdaptor(info);
            }

            //如果当前比小于16:9，需要缩小
            if (ratio < MinScale)
            {
                // Example: 4:3 gives 1.33, below 1.78, so a scale is stored. At 19.5:9 none is
                // stored and IsAdaptScale returns false.
                _scale = GameSettings.Instance.adaptScale;
            }
        }

        public bool IsAdaptScale()
        {
            return _scale.HasValue;
        }

        public float GetAdaptScale()
        {
            // Reading Value with no scale stored throws, so callers check IsAdaptScale first.
            return _scale.Value;
        }

        /// <summary>
        /// 执行跳过
        /// </summary>
        /// <returns></returns>
        public bool IsSkip()
        {
            return _left == 0 && _right == 0 && _bottom == 0;
        }

        public int GetLeft()
        {
            return _left;
        }

        public int GetRight()
        {
            return _right;
        }

        public int GetBottom()
        {
            return _bottom;
        }

        private void SetAdaptor(PBAdaptorInfo info)
        {
            if (info != null)
            {
                _left = info.left;
                _right = info.right;
                _bottom = info.bottom;
            }
        }
    }
}
