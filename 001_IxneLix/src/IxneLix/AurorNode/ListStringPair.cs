/*
 * Holds two mutable strings with plain getters and setters. When only the first value is given,
 * the second starts as an empty string.
 */
using System;
using UnityEngine;


namespace IxneLix.AurorNode
{
    public class ListStringPair
    {
        private string _first;
        private string _second;

        /// <summary>
        /// Called with no arguments, both parts start as empty strings.
        /// </summary>
        public ListStringPair(string first = "")
        {
	        _first = first;
            _second = String.Empty;
        }

        /// <summary>
        /// Stores both values as given, so null is kept.
        /// </summary>
        public ListStringPair(string first, string second)
        {
	        _first = first;
	        _second = second;
        }

        public void SetFirst(string first)
        {
	        _first = first;
        }

        public string GetFirst()
        {
	        return _first;
        }

        public void SetSecond(string second)
        {
	        _second = second;
        }

        public string GetSecond()
        {
	        return _second;
        }
    }
}
