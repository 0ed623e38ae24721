/*
 * A combo box whose items form a most-recently-used list: PushToMRUList moves the current text to
 * the top, and the list is capped at MRUCapacity by dropping items from the end. As an ISetting it
 * saves the items under numbered keys in a section named after the control and reloads them in
 * order, selecting the top one when SelectMRUItemOnLoad is set. Ctrl+Delete empties the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Syvanex.Configuration;
using System.Collections;

namespace SYVANEX.Lib
{
    public class MRUComboBox : ComboBox, ISetting
    {
        private int mruCapacity;
        [DefaultValue(8)]
        public int MRUCapacity
        {
            get { return mruCapacity; }
            set
            {
                if (mruCapacity != value)
                {
                    mruCapacity = value;
                    ShrinkMRU();
                }
            }
        }
        /// <summary>
        /// Trims from the end, where the least recently used items sit.
        /// </summary>
        private void ShrinkMRU()
        {
            while (this.Items.Count > mruCapacity)
            {
                this.Items.RemoveAt(Items.Count - 1);
            }
        }

        public void PushToMRUList()
        {
            string item = this.Text;
            int i = this.Items.IndexOf(item);
            // A new text goes in front and may push the last item out; an existing one is shifted
            // to the front, e.g. items [a, b, c] with text c become [c, a, b]; at index 0 nothing
            // moves.
            if (i < 0)
            {
                this.Items.Insert(0, item);
                ShrinkMRU();
            }
            else if (i > 0)
            {
                for (; i > 0; --i)
                {
                    this.Items[i] = this.Items[i - 1];
                }
                this.Items[0] = item;
            }
            SelectedIndex = 0;
        }

        private bool selectMRUItemOnLoad;
        [DefaultValue(true)]
        public bool SelectMRUItemOnLoad
        {
            get { return selectMRUItemOnLoad; }
            set { selectMRUItemOnLoad = value; }
        }

        public MRUComboBox()
        {
            MRUCapacity = 8;
            SelectMRUItemOnLoad = true;

            autoReadAndWriteSettings = true;
        }

        public event EventHandler WritingSettings;
        public void Write(ISettingsStorage storage, string section)
        {
            // The event fires before saving and even when AutoReadAndWriteSettings is off, so a
            // listener can change the items before they are written.
            if (WritingSettings != null) WritingSettings(this, EventArgs.Empty);
            if (autoReadAndWriteSettings)
            {
                // The passed section is replaced by GetSection's name, the same one Read uses.
                section = GetSection(storage);

                // Clearing first removes keys left over from a longer list saved earlier.
                storage.ClearSection(section);
                for (int i = 0; i < this.Items.Count; ++i)
                {
                    storage.SetValue<Object>(section, i.ToString(), this.Items[i]);
                }
            }
        }

        public void Read(ISettingsStorage storage, string section)
        {
            if (autoReadAndWriteSettings)
            {
                section = GetSection(storage);

                Items.Clear();
                Object o = null;
                // Keys are read as 0, 1, 2, ... until the first one missing, matching Write's
                // numbering.
                for (int i = 0; storage.GetRefValue<Object>(section, i.ToString(), ref o); ++i)
                {
                    Items.Add(o);
                }

                if (SelectMRUItemOnLoad && Items.Count > 0)
                {
                    SelectedIndex = 0;
                }
            }
        }

        private bool autoReadAndWriteSettings;
        [DefaultValue(true)]
        public bool AutoReadAndWriteSettings
        {
	        get { return autoReadAndWriteSettings; }
	        set { autoReadAndWriteSettings = value; }
        }

		public string GetSection(ISettingsStorage storage)
		{ 
			return storage.GetControlSection(this) + storage.GetSectionSeparator() + "mruList";
		}

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            if (e.KeyCode == Keys.Delete && e.Control)
            {
                Items.Clear();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Copies the items into dest after clearing it, top item first.
        /// </summary>
        public void GetListItems(System.Collections.IList dest)
        {
            dest.Clear();
            foreach (Object o in Items)
            {
                dest.Add(o);
            }
        }

        public void SetListItems(System.Collections.IList source)
        {
            Items.Clear();
            foreach (Object o in source)
            {
                Items.Add(o);
            }
            if (SelectMRUItemOnLoad && Items.Count > 0)
            {
                SelectedIndex = 0;
            }
        }
    }
}
