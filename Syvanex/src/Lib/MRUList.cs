/*
 * Keeps a most-recently-used list over any IList: Push moves an item to the front and the tail is
 * trimmed to Capacity, while a fixed-size list keeps its length and uses its count as the
 * capacity. Write and Read store the entries under keys 0, 1, ... in the given section with
 * ".mruList" appended.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Syvanex.Configuration;

namespace SYVANEX.Lib
{
    public class MRUList : ISetting
    {
        // capacity of mru list
        private int capacity = 8;

        // mru list
        private IList list;
        public IList List
        {
            get
            {
                // Created lazily, so the List getter never returns null; Size and Clear treat a
                // null list as empty instead.
                if (list == null) list = new ArrayList(); 
                return list; 
            }
            set
            {
                list = value;
                if (list != null)
                {
                    // A fixed-size list cannot be trimmed, so its length becomes the capacity.
                    if (list.IsFixedSize) capacity = list.Count; else Shrink();
                }
            }
        }

        public int Capacity
        {
            get { return capacity; }
            set
            {
                if (capacity != value)
                {
                    if (list != null && list.IsFixedSize) throw new InvalidOperationException("Collection is of fixed size");
                    capacity = value;
                    if (list != null) Shrink();
                }
            }
        }

        private void Shrink()
        {
            while (list.Count > capacity)
            {
                list.RemoveAt(list.Count - 1);
            }
        }

        public int Size
        {
            get { return list != null ? list.Count : 0; }
        }

        public void Push(object item)
        {
            int i = List.IndexOf(item);
            // A fixed-size list cannot grow, so a new item takes the oldest one's place.
            if (i < 0 && list.IsFixedSize)
            {
                i = list.Count - 1;
                list[i] = item;
            }
            // For a growable list [a, b, c], pushing b shifts a down to give [b, a, c]; for a
            // fixed-size one, pushing d overwrites c and the shift then gives [d, a, b].
            if (i < 0)
            {
                List.Insert(0, item);
                Shrink();
            }
            else if (i > 0)
            {
                for (; i > 0; --i)
                {
                    list[i] = list[i - 1];
                }
                list[0] = item;
            }
        }

        public void Clear()
        {
            if (list != null) list.Clear();
        }

        public void Write(ISettingsStorage storage, string section)
        {
            // Read appends the same suffix, so both address one section.
            section = section + ".mruList";
            storage.ClearSection(section);
            if (list != null)
            {
                for (int i = 0; i < list.Count; ++i)
                {
                    storage.SetValue<Object>(section, i.ToString(), list[i]);
                }
            }
        }

        public void Read(ISettingsStorage storage, string section)
        {
            section = section + ".mruList";
            List.Clear();
            Object o = null;
            for (int i = 0; storage.GetRefValue<Object>(section, i.ToString(), ref o); ++i)
            {
                list.Add(o);
            }
        }
    }
}
