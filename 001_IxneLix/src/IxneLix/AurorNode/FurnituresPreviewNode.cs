/*
 * Drives two story-flow nodes for a room's furniture preview. The preview node reads the preview
 * config for its room id, orders the entries by delay, loads one shared effect material, then
 * loads the models and gives each piece its own timer to show it and play its appear trigger; a
 * second, single timer then fires the PlayEnd port. The vanish node destroys the preview root for
 * a room id. Both store their settings in a PBFurniture_preview message.
 */
using System.Collections.Generic;
using UnityEngine;
using XNode;
using IxneLix.Common.Config;
using IxneLix.Common.Load;
using IxneLix.Common.Utility;

namespace IxneLix.AurorNode
{
    [CreateNodeMenu("FurnituresPreview/FurnituresPreviewNode")]
    public class FurnituresPreviewNode : AurorNodeBase
    {

        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public Connection In;

        [Output(ShowBackingValue.Never, ConnectionType.Multiple)]
        public Connection Out;

        public int ID = 0;

        /// <summary>
        /// Seconds to wait before firing PlayEnd; zero or less means this node never fires PlayEnd.
        /// </summary>
        public float Delay = 0;

        [Output(ShowBackingValue.Never, ConnectionType.Multiple)]
        public Connection PlayEnd;

        /// <summary>
        /// Config entries for ID from the latest Exec; the delayed callbacks read it by index.
        /// </summary>
        private List<PBFurniture_preview> furniture_previewList = new List<PBFurniture_preview>();
        /// <summary>
        /// Handle of the pending PlayEnd timer, null when none is pending.
        /// </summary>
        private vp_Timer.Handle _timerHandle;
        private Material _mat;

        protected override void Init()
        {
            name = "FurnituresPreviewNode";
            base.Init();
        }

        public override void Exec()
        {
            // Clearing first keeps entries from an earlier run out of this one.
            furniture_previewList.Clear();
            var previewConfig = AppFacade.Instance.gameConfigManager.GetXmlByName<PBFurnitures_preview>("Furnitures_preview");
            for (int i = 0; i < previewConfig.previews.Count; i++)
            {
                if (previewConfig.previews[i].room_id == ID)
                {
                    furniture_previewList.Add(previewConfig.previews[i]);
                }
            }
            // Orders by furniture_delay, largest first: delays 0.5, 2 and 1 become 2, 1, 0.5.
            furniture_previewList.Sort(delegate (PBFurniture_preview left, PBFurniture_preview right) 
            {
                if (left.furniture_delay > right.furniture_delay)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            });

            List<string> prefabIdList = new List<string>();
            for (int i = 0; i < furniture_previewList.Count; i++)
            {
                prefabIdList.Add(furniture_previewList[i].furniture_perfeb_id);
            }

            // The material must exist before the models load, so model loading starts only inside
            // this callback.
            MonoBehaviourSingle<FurnitureResMgr>.GetInstance().LoadFurnitureMat("vfx_magic_01", ((Material mat, object[] arms) =>
            {
                _mat = mat;
                LoadPreviewModel(prefabIdList);
            }));
        }

        //加载预览用的家具模型
        private void LoadPreviewModel(List<string> prefabIdList)
        {
            // Once the models are ready, each entry gets its own timer of furniture_delay seconds,
            // so pieces appear by delay, not by list order.
            SingletonBase<IxneLix.SceneResLoad.DynamicResMgr>.GetInstance().LoadFurnituresPreview(prefabIdList, ID, _mat,  furnitureDict => {
                for (int i = 0; i < furniture_previewList.Count; i++)
                {
                    // Copies i because the for variable is shared by every closure; without the
                    // copy each callback would read the final value, Count, and index past the
                    // list.
                    int index = i;
                    vp_Timer.In(furniture_previewList[i].furniture_delay, delegate (float dt) {
                        GameObject furnitureModel = furnitureDict[furniture_previewList[index].furniture_perfeb_id];
                        furnitureModel.SetActive(true);
                        
                        var customEffect = furnitureModel.GetComponentInChildren<FurnitureCustomEffect>();

                        // With a FurnitureCustomEffect child, the animator on that effect's object
                        // is used; otherwise the first Animator under the model.
                        Animator animator = customEffect == null ? furnitureModel.GetComponentInChildren<Animator>() : GetCustomController(customEffect.gameObject, customEffect.animatorController);
                        if (animator != null)
                        {                          
                            animator.SetTrigger("appear");
                        }
                        else
                        {
                            Debug.LogError(string.Format("预览家具的Animtor不见了： {0}", furnitureModel.name));
                        }

                        // Only the callback for the entry at the end of the sorted list, the
                        // smallest delay, starts the PlayEnd timer: with delays 2, 1, 0.5 and
                        // Delay 3, PlayEnd fires at 3.5 seconds.
                        if (index == furniture_previewList.Count -1 && this.Delay > 0)
                        {
                            StartTimer(Delay);
                        }
                    }, null);
                }
            });
        }

        /// <summary>
        /// Adds an Animator with the given controller only when go has none; an existing Animator
        /// keeps its own controller.
        /// </summary>
        private Animator GetCustomController(GameObject go, RuntimeAnimatorController controller)
        {
            Animator animator = go.GetComponent<Animator>();
            if (animator == null)
            {
                animator = go.AddComponent<Animator>();
                animator.runtimeAnimatorController = controller;
            }

            return animator;
        }

        private void StartTimer(float duration)
        {
            // Cancelling the earlier timer keeps at most one PlayEnd waiting.
            if (_timerHandle != null)
            {
                _timerHandle.Cancel();
                _timerHandle = null;
            }
            _timerHandle = new vp_Timer.Handle();
            vp_Timer.In(duration, delegate (float dt) {
                // Cleared before firing so Clear and StartTimer see no pending timer.
                _timerHandle = null;

                Done(GetPort("PlayEnd"));
            }, _timerHandle);
        }

        public override ushort GetNodeType()
        {
            return (ushort)XmlNodeType.FurnituresPreviewNode;
        }

        public override void SetPBData(byte[] data)
        {
            if(!Deserialize<PBFurniture_preview>(data,out var pbData))
            {
                return;
            }

            // A failed decode returns early and keeps the current values; Delay is read from the
            // message's furniture_delay field.
            this.ID = pbData.room_id;
            this.Delay = pbData.furniture_delay;
        }

        public override byte[] GetNodeDataInEditor()
        {
            var pbData = new PBFurniture_preview();
            pbData.room_id = this.ID;
            pbData.furniture_delay = this.Delay;

            return SerializeNodeData<PBFurniture_preview>(pbData);
        }

        public override void Clear()
        {
            base.Clear();

            // Cancels the pending PlayEnd timer so a reset node does not fire it later.
            if (_timerHandle != null)
            {
                _timerHandle.Cancel();
                _timerHandle = null;
            }
        }
    }

    [CreateNodeMenu("FurnituresPreview/FurnituresVanishNode")]
    public class FurnituresVanishNode : AurorNodeBase
    {
        [Input(ShowBackingValue.Unconnected, ConnectionType.Multiple)]
        public Connection In;

        [Output(ShowBackingValue.Never, ConnectionType.Multiple)]
        public Connection Out;

        public int ID = 0;

        protected override void Init()
        {
            name = "FurnituresVanishNode";
            base.Init();
        }

        public override void Exec()
        {
            // If no preview root exists for ID, nothing happens.
            Transform roomTransform = SingletonBase<IxneLix.SceneResLoad.DynamicResMgr>.GetInstance().GetRoomPreviewTrans(ID);
            if (roomTransform != null)
            {
                GameObject.DestroyImmediate(roomTransform.gameObject);
            }
        }

        public override ushort GetNodeType()
        {
            return (ushort)XmlNodeType.FurnituresVanishNode;
        }

        public override void SetPBData(byte[] data)
        {
            if (!Deserialize<PBFurniture_preview>(data, out var pbData))
            {
                return;
            }

            // Only room_id is read; a failed decode leaves ID unchanged.
            this.ID = pbData.room_id;
        }

        public override byte[] GetNodeDataInEditor()
        {
            var pbData = new PBFurniture_preview();
            pbData.room_id = this.ID;

            return SerializeNodeData<PBFurniture_preview>(pbData);
        }
    }
}
