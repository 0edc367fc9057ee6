/*
 * Maps each UI layer enum value to the Transform that parents that layer's UI: four named canvases
 * under the given root, plus a GuiRoot object found anywhere in the scene. The map is filled once
 * in the constructor and is only read afterwards.
 */
using IxneLix.Common.ClientEvents;
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.UI
{
    public class LayerManager
    {
        private const string TopMost = "Canvas3";
        private const string Top = "Canvas2";
        private const string Normal = "Canvas1";
        private const string Lowest = "Canvas0";

        private Dictionary<int, Transform> _layers = new Dictionary<int, Transform>();
        public LayerManager(Transform root)
        {
            _layers.Add((int)UILayer.TopMost, root.Find(TopMost));
            _layers.Add((int)UILayer.Top, root.Find(Top));
            _layers.Add((int)UILayer.Normal, root.Find(Normal));
            _layers.Add((int)UILayer.Lowest, root.Find(Lowest));
            _layers.Add((int)UILayer.GuiRoot, GameObject.Find("GuiRoot").transform);
        }

        public Transform GetTransform(UILayer layer)
        {
            // A layer with no entry throws KeyNotFoundException.
            return _layers[(int)layer];
        }
    }
}
