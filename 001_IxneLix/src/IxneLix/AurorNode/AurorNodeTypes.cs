/*
 * Keeps a fixed, ordered list of types and a reverse map, so a type can be stored as its integer
 * position and restored from it. Init fills both once; later calls return immediately.
 */
using System;
using System.Collections.Generic;
using MatchGame;
using UnityEngine;


namespace IxneLix.AurorNode
{
    public static class AurorNodeTypes
    {
        static List<Type> _types = new List<Type>();
        static Dictionary<Type, int> _typeIndexs = new Dictionary<Type, int>();

        static bool _isInit = false;
        public static void Init()
        {
            if (_isInit)
                return;

            _isInit = true;

            InitTypes();
            InitTypeIndexs();
        }
		
        /// <summary>
        /// Unknown types log an error and return 0, the same index as int.
        /// </summary>
        public static int GetTypeIndex(Type type)
        {
            int index;
            if (_typeIndexs.TryGetValue(type, out index))
                return index;

            Debug.LogError("Lose type info: " + type.Name);
			
			return 0;
        }

        public static Type GetType(int index)
        {
            return _types[index];
        }

        /// <summary>
        /// Indices are positional: int is 0, string 6, Connection 7, CameraData 8, GameObject 9;
        /// inserting earlier shifts every later index.
        /// </summary>
        private static void InitTypes()
        {
            _types.Add(typeof(int));
            _types.Add(typeof(uint));
            _types.Add(typeof(long));
            _types.Add(typeof(ulong));
            _types.Add(typeof(float));
            _types.Add(typeof(double));
            _types.Add(typeof(string));

            _types.Add(typeof(AurorNodeBase.Connection));
            _types.Add(typeof(CameraNode.CameraData));
            _types.Add(typeof(GameObject));
        }

        private static void InitTypeIndexs()
        {
            for (int i = 0; i < _types.Count; i++)
            {
                _typeIndexs.Add(_types[i], i);
            }
        }
        

    }
}
