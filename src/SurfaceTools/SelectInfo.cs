/*
 * Keeps named selection sets, each mapping object Guids to lists of integer indices under a
 * SelectionMode2 value. SelectionSetManager owns the list and proposes sequential names from its
 * count, while SelectionSet holds the per-object lists and reports whether any index is present.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Rhino.ApplicationSettings;

namespace SurfaceTools
{
    public class SelectionSetManager
    {
        private List<SelectionSet> _selectionSets;

        public SelectionSetManager()
        {
            _selectionSets = new List<SelectionSet>();
        }

        internal List<SelectionSet> GetSelectionSets()
        {
            // Returns the live list, not a copy, so sets that callers add become part of the
            // manager and change GetNextSetName.
            return _selectionSets;
        }

        public string GetNextSetName()
        {
            // Numbering comes from the current count: with two sets the next name is Selection3.
            return string.Format("Selection{0}", _selectionSets.Count + 1);
        }

        internal void Reset()
        {
            _selectionSets.Clear();
            // After Reset the list is empty: GetSelectionSets returns an empty list and
            // GetNextSetName starts again from "Selection1".
            _selectionSets = new List<SelectionSet>();
        }
    }

    public class SelectionSet
    {
        private Dictionary<Guid, List<int>> _mIndices;

        private string _name;

        private SelectionMode2 _mSelectionMode;

        public SelectionSet(string iName, SelectionMode2 iSelectionMode)
        {
            Name = iName;
            SelectionMode = iSelectionMode;
            _mIndices = new Dictionary<Guid, List<int>>();
        }

        public string Name
        {
            get => _name;
            set => _name = value;
        }

        public Dictionary<Guid, List<int>> FaceIndexMap
        {
            get => _mIndices;
            set => _mIndices = value;
        }

        public SelectionMode2 SelectionMode
        {
            get => _mSelectionMode;
            set => _mSelectionMode = value;
        }

        /// <summary>
        /// True when the map has no entries or every list is empty, so a Guid mapped to an empty
        /// list still counts as empty.
        /// </summary>
        public bool IsEmpty()
        {
            foreach (var temp in _mIndices)
            {
                if (temp.Value.Count > 0)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
